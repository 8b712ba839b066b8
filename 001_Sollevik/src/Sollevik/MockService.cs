/*
 * Base for the mock services. Every Call variant first asks Generator.GetMockError. No error means
 * success with values from Generator, and any error goes to onError. In the overloads that take
 * onCancel, an error coded ErrorType.UserCancel goes to onCancel instead. All callbacks run
 * synchronously inside the call.
 */
using System;



namespace Sollevik
{
  public class MockService
  {
    protected void Call (Action onSuccess, Action onCancel, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if (error == null)
      {
        onSuccess();
      }
      else if (error.Code == ErrorType.UserCancel)
      {
        onCancel();
      }
      else
      {
        onError(error);
      }
    }

    /// <summary>
    /// This overload has no success path: both no error and UserCancel call onCancel.
    /// </summary>
    protected void Call (Action onCancel, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if(error == null || error.Code == ErrorType.UserCancel)
      {
        onCancel();
      }
      else
      {
        onError(error);
      }
    }

    protected void Call<T> (Action<T> onSuccess, Action onCancel, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if (error == null)
      {
        var result = Generator.Get<T>();
        onSuccess(result);
      }
      else if (error.Code == ErrorType.UserCancel)
      {
        onCancel();
      }
      else
      {
        onError(error);
      }
    }

    protected void Call<T>(Action<T> onSuccess, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if (error == null)
      {
        var result = Generator.Get<T>();
        onSuccess(result);
      }
      else
      {
        onError(error);
      }
    }

    /// <summary>
    /// Gets T first, then U, and passes both to a single onSuccess call.
    /// </summary>
    protected void Call<T, U>(Action<T, U> onSuccess, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if (error == null)
      {
        var result1 = Generator.Get<T>();
        var result2 = Generator.Get<U>();
        onSuccess(result1, result2);
      }
      else
      {
        onError(error);
      }
    }

    /// <summary>
    /// Like Call&lt;T&gt;, except that the success value comes from Generator.GetList&lt;T&gt;().
    /// </summary>
    protected void CallList<T> (Action<ModelList<T>> onSuccess, Action<Error> onError)
    {
      var error = Generator.GetMockError();
      if (error == null)
      {
        var result = Generator.GetList<T>();
        onSuccess(result);
      }
      else
      {
        onError(error);
      }
    }
  }
}
