


/*
 * Open and Close only call Logger.Buzz; no web view is opened or closed.
 */
namespace Sollevik
{
  public class WebViewMockService : IWebViewService
  {
    public static string Tag = "WebViewMockService";

    public void Open(string id, string url)
    {
      Logger.Buzz();
    }

    public void Close(string id)
    {
      Logger.Buzz();
    }
  }
}
