/*
 * Two kinds of simulation sit side by side. ConnectedProviders and the Get*Info methods go through
 * CallList or Call, so they can report a mock error. The connect, disconnect and post methods call
 * onSuccess directly with a new Model or Delete, so they always succeed and never ask Generator
 * for an error.
 */
using System;



namespace Sollevik
{
  public class SnsMockService : MockService, ISnsService
  {
    // 接続済みのプロバイダ情報を取得する
    public void ConnectedProviders(Action<ModelList<UserSNS>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      CallList(onSuccess, onError);
    }

    // Facebookに接続する
    public void ConnectToFacebook(Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      // onSuccess runs synchronously, before this method returns.
      onSuccess(new Model());
    }

    // Twitterに接続する
    public void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Model());
    }

    // Facebookとの接続を解除する
    public void DisconnectFacebook(Action<Delete> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Delete());
    }

    // Twitterとの接続を解除する
    public void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Delete());
    }

    // Facebookのユーザー情報を取得する
    public void GetFacebookInfo(Action<UserSNS> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      // Goes through Call, so unlike the connect methods this can deliver a mock error.
      Call(onSuccess, onError);
    }

    // Twitterのユーザー情報を取得する
    public void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    // Facebookに投稿する
    public void PostToFacebook(string message, Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Model());
    }

    // Twitterに投稿する
    public void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Model());
    }

    // Facebookに投稿する
    public void PostToFacebook(PostFacebook post, Action<Model> onSuccess, Action<Error> onError)
    {
      // Behaves like the string overload; the contents of post are not read.
      Logger.Buzz();
      onSuccess(new Model());
    }

    // Twitterに投稿する
    public void PostToTwitter(PostTwitter post, Action<Model> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      onSuccess(new Model());
    }

  }
}
