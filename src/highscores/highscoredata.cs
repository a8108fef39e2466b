/*
 * Talks to a remote high-score service over HTTP using asynchronous WebClient calls.
 * get_highscores downloads XML for a game id. The completion handler copies the text of up to ten
 * name elements and ten score elements into Names and Score, in document order. send_data posts a
 * name and score. gettingHighscores and sending are true while their request is pending, and each
 * is cleared in its completion handler.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;

namespace WhichFlag.highscores
{
    public class highscoredata
    {
        public Boolean sending = false;
        public Boolean gettingHighscores = false;

        public string[] Names = new string[10];
        public string[] Score = new string[10];

        public highscoredata()
        {
        }

        public void get_highscores(short Game)
        {
            // The game id is sent as a query parameter.
            string XMLfile = "http://www.games.example/games/silverlightgamesget79865.php?game=" + Game.ToString();
            Uri uri = new Uri(XMLfile);

            // create our WebClient obj that will give us he requested resource.
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            client.DownloadStringAsync(uri);
            // Cleared in the completion handler whether or not the download succeeded.
            gettingHighscores = true;
        }

        private void client_DownloadStringCompleted(object sender,
            DownloadStringCompletedEventArgs e)
        {
            // If the request failed, Names and Score keep their earlier contents.
            if (e.Error == null)
            {
                // Xml code
                StringReader sr = new StringReader(e.Result);
                XmlReader xmlReader = XmlReader.Create(sr);
                int scoreIndex = 0;
                int nameIndex = 0;

                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "name")
                        {
                            // Elements past the tenth are ignored. The counter still increases, so
                            // it counts all matching elements found.
                            if (nameIndex < 10)
                            {
                                // ReadString returns the element's text content.
                                Names[nameIndex] = xmlReader.ReadString();
                            }
                            nameIndex++;
                        }
                        else if (xmlReader.Name == "score")
                        {
                            if (scoreIndex < 10)
                            {
                                Score[scoreIndex] = xmlReader.ReadString();
                            }
                            scoreIndex++;
                        }
                    }
                }
            }
            gettingHighscores = false;
        }

        public void send_data(short Game, string name, long score)
        {
            WebClient wc = new WebClient();
            wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            //notification event handling
            wc.UploadStringCompleted += dataCompleted;
            //since we are using post, pass the parameters in the payload
            //payload is all the form filled out
            string payload = string.Format("passcode={0}",
            "YOUR_PASSCODE");
            // The name is escaped with Uri.EscapeDataString, and null becomes an empty string.
            // Name, game and score travel in the query, while the form-encoded body carries only
            // the passcode field.
            wc.UploadStringAsync(new Uri("http://www.games.example/games/silverlightgamesubmit89382.php?game="+Game.ToString()+"&name="+Uri.EscapeDataString(name ?? "")+"&score="+score.ToString()), "post", payload);
            sending = true;
        }

        private void dataCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Cleared on completion without checking e.Error, so a failed upload looks the same as
            // a successful one.
            sending = false;
        }
    }
}
