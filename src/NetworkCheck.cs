/*
 * Checks device reachability every physics step. Once the network has been unreachable for more
 * than three seconds, it shows a connectivity panel: the UI one if the main UI panel is active,
 * otherwise the gameplay one. The timer resets to zero as soon as reachability returns, so short
 * drops never show a panel. restartGame reloads the first scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Net;


public class NetworkCheck : MonoBehaviour
{
    private float internetofftime;

    public GameObject UIPanel;

    public GameObject UIConnectivityPanel;

    public GameObject GameplayConnectivityPanel;

    private bool internetOff;

    /// <summary>
    /// For a status of 200 to 298, returns at most the first 80 characters from one read of the
    /// response body; for other statuses or any exception, returns an empty string.
    /// </summary>
    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                if ((int)httpWebResponse.StatusCode < 299 && (int)httpWebResponse.StatusCode >= 200)
                {
                    using (TextReader textReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        char[] buffer = new char[80];
                        int count = textReader.Read(buffer, 0, buffer.Length);
                        html += new string(buffer, 0, count);
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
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
            this.internetOff = true;
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so this sums the seconds
            // spent offline.
            this.internetofftime += Time.deltaTime;
        }
        else
        {
            this.internetOff = false;
            this.internetofftime = 0f;
        }
        if (this.internetofftime > 3f && this.internetOff)
        {
            if (this.UIPanel.activeSelf)
            {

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
        Application.LoadLevel(0);
    }
}
