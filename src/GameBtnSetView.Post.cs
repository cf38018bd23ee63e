using System.Collections.Specialized;
using System.Net;
using System.Text;

public partial class GameBtnSetView
{
  /// <summary>
  /// Posts keys[i]=values[i] as a form to url (through the system proxy) and returns the reply
  /// body.
  /// </summary>
  private string PostRequest(string url, string[] keys, string[] values)
  {
    NameValueCollection form = new NameValueCollection();
    for (int i = 0; i < keys.Length; i++)
    {
      form.Add(keys[i], values[i]);
    }
    using (WebClient client = new WebClient())
    {
      return Encoding.UTF8.GetString(client.UploadValues(url, "POST", form));
    }
  }
}
