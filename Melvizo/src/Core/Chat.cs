/*
 * Renders one conversation's messages into an embedded web page and sends outgoing messages and
 * call commands through the application's main object. Append is the single path into the page: it
 * HTML-encodes the text, swaps emoticon codes for image tags, wraps web addresses in links, and
 * queues the line as an argument array for the page's AppendMessage script. Queued lines are
 * written only when the document has finished loading, so ShowPendingLines must also be run once
 * loading completes. The last sender and the last-message time are shared state that Append
 * updates on every accepted line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Melvizo.Core
{
    class Chat
    {
        // This web browser is crucial for updating the chat history
        System.Windows.Forms.WebBrowser m_chatHistory;
        /// <summary>
        /// The conversation partner or chat room; null means no conversation, and the call commands
        /// below read it without a null check.
        /// </summary>
        Buddy m_chatBuddy;
        /// <summary>
        /// Holds the id exactly as Append received it, including any ": " suffix added by
        /// UpdateHistory, so that repeated lines from one sender can be shown without the name.
        /// </summary>
        private string m_lastsendername;
        /// <summary>
        /// Formatted text built at the end of each accepted Append, shown later by
        /// ShowLastMessageSentAt.
        /// </summary>
        private string m_messageTime;
        // Lines appended and not yet written into the page, for ShowPendingLines.
        private readonly List<object[]> m_pendingLines = new List<object[]>();

        public Chat(Buddy chatBuddy)
        {
            m_chatBuddy = chatBuddy;
        }

        /// <summary>
        /// Until this is called, Append drops every line, because it returns when the browser is
        /// null.
        /// </summary>
        public void SetChatHistory(System.Windows.Forms.WebBrowser mybrowser)
        {
            m_chatHistory = mybrowser;
        }

        public Buddy ChatBuddy
        {
            get
            {
                return m_chatBuddy;
            }

            // Only a change from a buddy to null disposes the old buddy's audio/video form;
            // switching from one buddy to another leaves that form open.
            set
            {
                Buddy oldBuddy = m_chatBuddy;
                m_chatBuddy = value;
                if (m_chatBuddy == null && oldBuddy != null)
                {
                    if (oldBuddy.m_audioVideoChatForm != null && !oldBuddy.m_audioVideoChatForm.IsDisposed)
                    {
                        oldBuddy.m_audioVideoChatForm.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// A non-empty id gets ": " added, so "anna" becomes "anna: ". An empty id becomes four
        /// spaces, which lets the line pass Append's non-empty check and appear without a name.
        /// </summary>
        public void UpdateHistory(string id, string message)
        {
            if (!String.IsNullOrEmpty(id))
            {
                id += ": ";
            }
            else
            {
                id = "    ";
            }
            Append(id, message,false);
        }

        /// <summary>
        /// Drops the line when the id or message is empty or the browser is missing or disposed; in
        /// that case neither the last sender nor the message time is updated.
        /// </summary>
        public void Append(string id, string message, bool self)
        {
            if (String.IsNullOrEmpty(id) || String.IsNullOrEmpty(message) || m_chatHistory == null || m_chatHistory.IsDisposed)
            {
                return;
            }
            // When the same sender writes twice in a row, the second line is sent with an empty
            // id, so the name appears only once per run of messages. ClearLastUserName breaks the
            // run.
            if (!String.IsNullOrEmpty(m_lastsendername) && m_lastsendername.Equals(id))
            {
                id = "";
            }
            else
            {
                m_lastsendername = id;
            }
            // Prevent JavaScript injection by HTML-encoding the sender id and the message
            id = System.Web.HttpUtility.HtmlEncode(id);
            // Encoding comes first so that the image and anchor tags added next are not escaped.
            // Newlines become line breaks only after encoding, so the inserted tags stay intact.
            message = System.Web.HttpUtility.HtmlEncode(message).Replace("\n", "<br />");

            // Emoticons are replaced before links are added, so the emoticon patterns must not
            // match inside a web address.
            message = ReplaceEmoticons(message);
            MyLinkify(ref message);

            // This chunk of code updates the chat history. It calls the page's AppendMessage script which injects the html

            // AppendMessage is the page's own script and only exists once the document has
            // finished loading. Before that, the message waits for ShowPendingLines, and the
            // last-sent time below is still recorded.
            m_pendingLines.Add(new object[] { id, message, false, false, self, false, false });
            // When the page is already loaded, this line and any earlier queued lines are written
            // at once, in the order they were added.
            if (m_chatHistory.ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                ShowPendingLines();
            }
            DateTime time = DateTime.Now;
            int hour = time.Hour;
            string ampm;
            // Converts to a 12-hour clock: 13 becomes 1 PM, 12 stays 12 PM, and 0 becomes 12 AM.
            if (hour >= 12)
            {
                if (hour > 12)
                    hour -= 12;
                ampm = MainApp.m_mainApp.ResourceManager.GetString("IDS_PM");
            }
            else
            {
                if (hour == 0)
                    hour = 12;
                ampm = MainApp.m_mainApp.ResourceManager.GetString("IDS_AM");
            }
            // Minutes below ten get a leading zero, so 9:05 is not shown as 9:5.
            string t = hour.ToString() + ":" + (time.Minute < 10 ? Convert.ToString("0" + time.Minute) : Convert.ToString( time.Minute));
            // The localized day name is looked up with the English enum name as its resource key,
            // such as "Monday".
            string dayOfWeek = MainApp.m_mainApp.ResourceManager.GetString(time.DayOfWeek.ToString());
            m_messageTime = String.Format(MainApp.m_mainApp.ResourceManager.GetString("IDS_LAST_MESSAGE_SENT_AT"), t, ampm, dayOfWeek);
        }

        /// <summary>
        /// Writes the lines waiting for the page; called once it has loaded, and by Append after.
        /// </summary>
        public void ShowPendingLines()
        {
            // Each array is passed unchanged as the script's argument list: the id, the message,
            // and then flags in which the fifth entry is Append's self value.
            foreach (object[] line in m_pendingLines)
            {
                m_chatHistory.Document.InvokeScript("AppendMessage", line);
            }
            // Clearing the queue after the loop ensures that a later call does not write the same
            // lines again.
            m_pendingLines.Clear();
            // Scrolls to a y offset far larger than the window height so that the newest line is
            // in view.
            m_chatHistory.Document.Window.ScrollTo(0, m_chatHistory.Document.Window.Size.Height * 999);
        }

        public void MyLinkify(ref string msg)
        {
            const String RE_WEB_URL = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[_&#95;.a-z0-9-]+\.[a-z0-9\/_&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(RE_WEB_URL, RegexOptions.IgnoreCase);
            msg = r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }

        /// <summary>
        /// Runs on text that is already HTML-encoded, which is why the crying-face code is matched
        /// as ":&amp;#39;(" rather than with a literal apostrophe. Every image path is built from
        /// the application's temporary directory.
        /// </summary>
        public string ReplaceEmoticons(string emoticons)
        {
            emoticons = emoticons.Replace(":@", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\angry_smiley.png\"/> ");
            emoticons = emoticons.Replace(":X", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\angry_smiley.png\"/> ");
            emoticons = emoticons.Replace(":S", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\confused_smiley.png\"/> ");
            // Not the ":/" of "http://", which MyLinkify still has to find.
            emoticons = Regex.Replace(emoticons, ":/(?!/)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\confused_smiley.png\"/> ");
            emoticons = emoticons.Replace(":-/", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\confused_smiley.png\"/> ");
            emoticons = emoticons.Replace(":)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley.png\"/> ");
            emoticons = emoticons.Replace(":-)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley.png\"/> ");
            emoticons = emoticons.Replace(":|", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\disappointed_smiley.png\"/> ");
            emoticons = emoticons.Replace("(H)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\hot_smiley.png\"/> ");
            emoticons = emoticons.Replace("8)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\hot_smiley.png\"/> ");
            emoticons = emoticons.Replace("8-)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\hot_smiley.png\"/> ");
            emoticons = emoticons.Replace(":D", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\open_mouthed_smiley.png\"/> ");
            emoticons = emoticons.Replace(":(", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\sad_smiley.png\"/>");
            emoticons = emoticons.Replace(":-(", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\sad_smiley.png\"/>");
            emoticons = emoticons.Replace(":O", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\surprised_smiley.png\"/> ");
            emoticons = emoticons.Replace(":o", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\surprised_smiley.png\"/> ");
            emoticons = emoticons.Replace(":-O", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\surprised_smiley.png\"/> ");
            emoticons = emoticons.Replace(":-o", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\surprised_smiley.png\"/> ");
            // Not the ";" that ends an encoded character, as in "&#39;)".
            emoticons = Regex.Replace(emoticons, "(?<!&#?\\w+);\\)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\winking_smiley.png\"/> ");
            emoticons = emoticons.Replace(";-)", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\winking_smiley.png\"/> ");
            emoticons = emoticons.Replace(":P", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley_with_tongue_out.png\"/> ");
            emoticons = emoticons.Replace(":-P", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley_with_tongue_out.png\"/> ");
            emoticons = emoticons.Replace(":p", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley_with_tongue_out.png\"/> ");
            emoticons = emoticons.Replace(":-p", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\smiley_with_tongue_out.png\"/> ");
            emoticons = emoticons.Replace("OOPS:", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\embarrassed_smiley.png\"/> ");
            emoticons = emoticons.Replace("oops:", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\embarrassed_smiley.png\"/> ");
            emoticons = emoticons.Replace(":$", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\crying_face.png\"/> ");
            // The earlier ";)" rule leaves this sequence alone because its semicolon follows an
            // encoded character, so the full crying-face code is still present here.
            emoticons = emoticons.Replace(":&#39;(", "<img src=\"" + MainApp.m_mainApp.TemporaryDirectory + "\\crying_face.png\"/> ");
            return emoticons;
        }


        /// <summary>
        /// Does nothing for an empty message or when there is no buddy.
        /// </summary>
        public void SendMessage(string message)
        {
            if (String.IsNullOrEmpty(message) || m_chatBuddy == null)
            {
                return;
            }
            // Chat-room messages go out as group messages and are not added to the buddy's
            // history.
            if (m_chatBuddy.IsChatRoom)
            {
                MainApp.m_mainApp.SendGroupMessage(m_chatBuddy.GetBuddyId(), message);
            }
            else
            {
                MainApp.m_mainApp.SendMessage(m_chatBuddy.GetBuddyId(), message);
                // When the application has no Jid of its own, the history entry is recorded under
                // the name "Me".
                Jid SenderJid = MainApp.m_mainApp.MyJid;
                if (SenderJid == null)
                {
                    m_chatBuddy.AddMessageToHistory(message, new Jid("Me"));
                }
                else
                {
                    m_chatBuddy.AddMessageToHistory(message, SenderJid);
                }
            }
        }

        /// <summary>
        /// Mute mic during call.
        /// </summary>
        public void MuteAudio()
        {
            // For a chat room, the call is addressed to the bare Jid, not the full id. Hold,
            // hang-up and unmute use the same rule.
            Jid buddyid = m_chatBuddy.GetBuddyId();
            if (m_chatBuddy.IsChatRoom)
                buddyid = buddyid.BareJid();
            MainApp.m_mainApp.MuteAudio(buddyid);
        }

        //Hold ongoing call
        public void HoldCall()
        {
            Jid buddyid = m_chatBuddy.GetBuddyId();
            if (m_chatBuddy.IsChatRoom)
                buddyid = buddyid.BareJid();
            MainApp.m_mainApp.HoldCall(buddyid);
        }

        //Terminate ongoing call
        public void HangUp()
        {
            Jid buddyid = m_chatBuddy.GetBuddyId();
            if (m_chatBuddy.IsChatRoom)
                buddyid = buddyid.BareJid();
            MainApp.m_mainApp.HangUp(buddyid);
        }

        //Unmute mic during call
        public void UnmuteAudio()
        {
            Jid buddyid = m_chatBuddy.GetBuddyId();
            if (m_chatBuddy.IsChatRoom)
                buddyid = buddyid.BareJid();
            MainApp.m_mainApp.UnMuteAudio(buddyid);
        }

        /// <summary>
        /// Makes the next line from any sender show its name again.
        /// </summary>
        public void ClearLastUserName()
        {
            m_lastsendername = String.Empty;
        }
        public void ShowLastMessageSentAt()
        {
            // Runs through Append with the id "1" and self set to true. This also makes "1" the
            // last sender and sets the stored time to now. If no line has been accepted yet, the
            // time is empty and nothing is shown.
            Append("1", m_messageTime, true);
        }
    }
}
