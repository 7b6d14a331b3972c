using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Net;


/// <summary>
/// Watches reachability and shows a reconnect panel after more than three seconds offline. The
/// panel used depends on whether the lobby UI or gameplay is showing.
/// </summary>
public class NetworkCheck : MonoBehaviour
{
    private float internetofftime;

    public GameObject UIPanel;

    public GameObject UIConnectivityPanel;

    public GameObject GameplayConnectivityPanel;

    private bool internet;

    /// <summary>
    /// Returns at most the first 80 characters of a 2xx response, and an empty string on a non-2xx
    /// status or any exception.
    /// </summary>
    public string GetHtmlFromUri(string resource)
    {
        string empty = string.Empty;
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                bool flag = (int)httpWebResponse.StatusCode < 299 && (int)httpWebResponse.StatusCode >= 200;
                if (flag)
                {
                    using (TextReader textReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        char[] array = new char[80];
                        int count = textReader.Read(array, 0, array.Length);
                        empty += new string(array, 0, count);
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return empty;
    }

    // Use this for initialization
    void Start()
    {
        this.UIConnectivityPanel.SetActive(false);
        this.GameplayConnectivityPanel.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.internet = true;
            // FixedUpdate runs at the fixed timestep, where deltaTime returns fixedDeltaTime, so
            // this sum tracks the time spent offline.
            this.internetofftime += Time.deltaTime;
        }
        else
        {
            this.internet = false;
            this.internetofftime = 0f;
        }
        // Any reachable frame resets the counter to 0, so the panel needs more than three seconds
        // without a break.
        bool flag = this.internetofftime > 3f && this.internet;
        if (flag)
        {
            flag = this.UIPanel.activeSelf;
            if (flag)
            {

                // Tears down all iTweens, including the shot meter, before the panel covers the
                // screen.
                iTween.Destructor();
                this.UIConnectivityPanel.SetActive(true);
            }
            else
            {
                  iTween.Destructor();
                  this.GameplayConnectivityPanel.SetActive(true);
            }
        }
    }


    

    public void CheckNet()
    {
    }

    public void restartGame()
    {
        // Reloads scene index 0 to restart the game from scratch.
        Application.LoadLevel(0);
    }
}
