/*
 * Persists the chat client's per-user settings under one vendor key in HKEY_CURRENT_USER. These
 * cover the install directory, the login account and its DPAPI-protected password, the
 * preferences, per-JID avatar hashes and file paths, custom status menus, buddy-list display flags
 * and SIP accounts. Each method opens or creates its own subkey, reads or writes through the
 * static Registry.GetValue/SetValue with that key's full Name, then closes it. Only the HKCU root
 * handle is shared, so calls can come in any order. The exception is that the account reader
 * migrates an older layout by deleting the whole vendor tree. SIP accounts live as numbered
 * sipAccount(N) subkeys and are matched to in-memory SIPInfo values with
 * HelperFunctions.CompareSipAccounts.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;
using BelsaTo;
using Melvizo.Properties;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

namespace Melvizo.Core
{
    /// <summary>
    /// Each get method opens its subkey read-only and falls back to defaults when the key or value
    /// is absent. Each set method creates the subkey if needed.
    /// </summary>
    class RegConfig
    {
        //////////////////////////////////////////////////////////////////////////
        private const string m_mainKey = @"Software\Melvizo, Inc.\MelvizoTalk";
        /// <summary>
        /// HKCU root handle. Every path below is relative to it, so all settings are per Windows
        /// user.
        /// </summary>
        private readonly RegistryKey m_currentUser;

        public RegConfig()
        {
            m_currentUser = Registry.CurrentUser;
        }
        //////////////////////////////////////////////////////////////////////////

        public void GetInstallDir(ref string str)
        {
            const string strKey = @"Software\Melvizo, Inc.\MelvizoTalk\InstallDir";
            // When the key is absent, str keeps whatever the caller passed in. When only the value
            // is absent, str becomes the empty string.
            var key = m_currentUser.OpenSubKey(strKey);
            if(key != null)
            {
                str = (string)Registry.GetValue(key.Name, "installdir", string.Empty);
                key.Close();
            }
        }

        public void SetInstallDir(string path)
        {
            const string strKey = @"Software\Melvizo, Inc.\MelvizoTalk\InstallDir";
            // CreateSubKey opens the key or creates it, so this works on a first run. The value is
            // a REG_SZ named installdir.
            var key = m_currentUser.CreateSubKey(strKey);
            Registry.SetValue(key.Name, "installdir", path);
            key.Close();
        }

        /// <summary>
        /// Writes the account in the new layout: port as a string, useTls and ignoreCert as DWORDs,
        /// and the password as encrypted bytes. GetAccountsFromRegistry reads these back from its
        /// else branch.
        /// </summary>
        public void SaveAccountsToRegistry(string uName, string account, string server, string port
            , int useTls, int ignoreCert, string pass)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\accounts";
            var baseKey = m_currentUser.CreateSubKey(keyName);
            Registry.SetValue(baseKey.Name, "user", uName);
            Registry.SetValue(baseKey.Name, "server", server);
            Registry.SetValue(baseKey.Name, "port", port);
            Registry.SetValue(baseKey.Name, "account", account);
            Registry.SetValue(baseKey.Name, "use_tls", useTls);
            Registry.SetValue(baseKey.Name, "ignore_bad_cert", ignoreCert);
            // DPAPI with CurrentUser scope ties the ciphertext to this Windows user, so only the
            // same user's session can unprotect it. The byte array lands as REG_BINARY.
            Registry.SetValue(baseKey.Name, "pass", ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(pass), null, DataProtectionScope.CurrentUser));
            baseKey.Close();
        }
        
        /// <summary>
        /// Reads the account from one of two layouts. The older one is the numbered subkey
        /// accounts\0. The newer one stores the values directly on accounts. Any ref parameter
        /// whose value is not found keeps the caller's value.
        /// </summary>
        public void GetAccountsFromRegistry(ref string uName, ref string account, ref string server, ref string port
            , ref int useTls, ref int  ignoreBadcert, ref string pass)
        {
            const string key = @"Software\Melvizo, Inc.\MelvizoTalk\accounts\0";

            // The existence of accounts\0 marks the older layout still present.
            var baseKey = m_currentUser.OpenSubKey(key);

            if (baseKey != null)
            {
                // In the older layout user, server and host are REG_BINARY, decoded with the
                // system ANSI code page through Encoding.Default. A missing value makes the array
                // cast yield null and GetString throw.
                byte[] valBytes = (byte[])baseKey.GetValue("user");
                uName = Encoding.Default.GetString(valBytes);

                valBytes = (byte[])baseKey.GetValue("server");
                server = Encoding.Default.GetString(valBytes);

                valBytes = (byte[])baseKey.GetValue("host");
                string host = Encoding.Default.GetString(valBytes);

                // The older layout kept port as a DWORD, so it is turned into the string form the
                // newer layout uses. For example, 5222 becomes "5222".
                port = ((int)baseKey.GetValue("port")).ToString();

                ignoreBadcert = (int)baseKey.GetValue("ignore_bad_cert");

                useTls = (int)baseKey.GetValue("use_tls");

                baseKey.Close();

                // Deleting the entire vendor tree removes accounts\0, so the next call takes the
                // else branch. It also removes every other setting under the vendor key, such as
                // preferences, avatars and SIP accounts.
                m_currentUser.DeleteSubKeyTree(@"Software\Melvizo, Inc.");
                // The install directory was inside the deleted tree, so it is rewritten from the
                // running executable's path.
                SetInstallDir(MainApp.m_mainApp.GetExePath());
            }
            //already migrated read from new location
            else
            {
                // Only SaveAccountsToRegistry writes this layout.
                const string newKeyName = @"Software\Melvizo, Inc.\MelvizoTalk\accounts";
                var newBaseKey = m_currentUser.OpenSubKey(newKeyName);
                if (newBaseKey != null)
                {
                    // Registry.GetValue returns the default given here when the value is missing.
                    // The default user name is the localized IDS_USERNAME resource string.
                    uName = (string)Registry.GetValue(newBaseKey.Name, "user",
                                                      MainApp.m_mainApp.ResourceManager.GetString("IDS_USERNAME"));
                    server = (string)Registry.GetValue(newBaseKey.Name, "server", string.Empty);
                    // Port defaults to "5222" as a string, matching how SaveAccountsToRegistry
                    // stores it.
                    port = (string)Registry.GetValue(newBaseKey.Name, "port", "5222");
                    ignoreBadcert = (int)Registry.GetValue(newBaseKey.Name, "ignore_bad_cert", 1);
                    useTls = (int)Registry.GetValue(newBaseKey.Name, "use_tls", 1);
                    // Account type defaults to GoogleTalk when no value was saved.
                    account = (string)Registry.GetValue(newBaseKey.Name, "account", "GoogleTalk");
                    
                    // pass is only replaced when a binary value exists. A missing or non-binary
                    // value leaves the caller's password as it was.
                    var passBytes = newBaseKey.GetValue("pass", null);
                    if (passBytes != null && passBytes is byte[])
                    {
                        try
                        {
                            // Unprotect succeeds only for bytes protected by this same Windows
                            // user. Other bytes raise CryptographicException and go to the
                            // fallback below.
                            pass = System.Text.Encoding.UTF8.GetString(ProtectedData.Unprotect((byte[])passBytes, null, DataProtectionScope.CurrentUser));
                        }
                        catch (CryptographicException)
                        {
                            // Saved before passwords were encrypted.
                            pass = System.Text.Encoding.UTF8.GetString((byte[])passBytes);
                        }
                    }
                    
                    newBaseKey.Close();
                }
            }
        }

        public string GetHost()
        {
            string value = string.Empty;
            
            return value;
        }

        public string GetLanguage()
        {
            // Returns "English" when the preferences key or its Language value is absent.
            const string key = @"Software\Melvizo, Inc.\MelvizoTalk\preferences";
            string value = "English";

            var baseKey = m_currentUser.OpenSubKey(key);
            if (baseKey != null)
            {
               value = (string)Registry.GetValue(baseKey.Name, "Language", value);
               baseKey.Close();
            }
            return value;
        }

        public void GetVCardHash(Jid inJid, ref string hash)
        {
            // Avatar hashes are one REG_SZ per contact, named by the full JID's Str() form. An
            // absent key leaves hash as the caller passed it. An absent value gives the empty
            // string.
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\Avtar";
            var key = m_currentUser.OpenSubKey(keyName);
            if (key != null)
            {
                hash = (string)Registry.GetValue(key.Name,
                    inJid.Str(), string.Empty);
                key.Close();
            }
        }

        public void SetVCardHash(Jid inJid, string hash)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\Avtar";
            // CreateSubKey makes the Avtar key on first use. The hash is stored under the same
            // full-JID value name that GetVCardHash reads.
            var key = m_currentUser.CreateSubKey(keyName);
            if (key != null)
            {
                Registry.SetValue(key.Name,
                    inJid.Str(), Convert.ToString(hash, CultureInfo.InvariantCulture));
                key.Close();
            }
        }

        public void SetFileAvtaar(Jid inJid, string filename)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\myPath";
            var key = m_currentUser.CreateSubKey(keyName);
            if (key != null)
            {
                // Named by the bare JID: by the node alone, alice@a and alice@b would share one
                // entry, and a buddy's picture could replace the user's own.
                Registry.SetValue(key.Name,
                   inJid.BareJid().Str(), Convert.ToString(filename, CultureInfo.InvariantCulture));
                key.Close();
            }
        }

        public void GetFileAvtaar(Jid inJid, ref string filename)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\myPath";
            var key = m_currentUser.OpenSubKey(keyName);
            if (key != null)
            {
                // Reads by the same bare-JID value name SetFileAvtaar writes. It yields the empty
                // string when no path was stored, and leaves filename alone when the myPath key
                // itself is absent.
                filename = (string)Registry.GetValue(key.Name,
                    inJid.BareJid().Str(), string.Empty);
                key.Close();
            }
        }

        public bool GetDisplayList(Jid uid)
        {
            bool val = true;
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\displayOnlineBuddies\";
            // One subkey per JID holds a buddies flag. Without that subkey the result is true, so
            // online-only display is the default.
            var key = m_currentUser.OpenSubKey(keyName + uid.Str());
            if (key != null)
            {
                val = Convert.ToBoolean((int)Registry.GetValue(key.Name, "buddies", true));
                key.Close();
            }
            return val;
        }
        public void SetDisplayList(Jid uid, bool display)
        {
            var val = Convert.ToInt32(display);
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\displayOnlineBuddies\";
            var key = m_currentUser.CreateSubKey(keyName + uid.Str());
            // The flag is stored as a DWORD 0 or 1 and read back through Convert.ToBoolean.
            Registry.SetValue(key.Name, "buddies", val);
            key.Close();
        }

        public void SetPDM(Jid uid, string[] strArr)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\ListPDM\";
            // The key is per JID and per UI culture, named by the culture's English name, for
            // example "English (United States)". Switching the UI language therefore reads a
            // separate list.
            var keyFull = keyName + uid.Str() + @"\" + Thread.CurrentThread.CurrentUICulture.EnglishName;

            // A non-null array is saved as REG_MULTI_SZ. Passing null deletes the list for this
            // JID and culture.
            if (strArr != null)
            {
                var key = m_currentUser.CreateSubKey(keyFull);
                Registry.SetValue(key.Name, "PDM", strArr);
                key.Close();
            }
            else
            {
                var key = m_currentUser.OpenSubKey(keyFull);
                if (key != null)
                {
                    // DeleteSubKey throws when the key is missing, so the open serves as an
                    // existence check. The handle is closed before the delete.
                    key.Close();
                    m_currentUser.DeleteSubKey(keyFull);
                }
            }
        }

        public void GetPDM(Jid uid, ref string[] str)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\ListPDM\";
            var key = m_currentUser.OpenSubKey(keyName + uid.Str() + @"\" + Thread.CurrentThread.CurrentUICulture.EnglishName);
            if (key != null)
            {
                // str is replaced only when the key holds at least one value. Otherwise the
                // caller's array is kept.
                if (key.ValueCount != 0)
                {
                    str = new string[key.ValueCount];
                    str = (string[])Registry.GetValue(key.Name, "PDM", string.Empty);
                }


                key.Close();
            }
        }

        //Set Audio and video device volume into registry

        public void SetAudioVideoVolumeToRegistry(int volume)
        {
            const string str = @"Software\Melvizo, Inc.\MelvizoTalk\Volume";
            var key = m_currentUser.CreateSubKey(str);
            // Shared audio/video volume, stored as a DWORD. GetAudioVideoVolumeFromRegistry reads
            // it back.
            Registry.SetValue(key.Name, "volume", volume);
            key.Close();
        }

        //Get Audio and video device volume into registry

        public int GetAudioVideoVolumeFromRegistry()
        {
            //default volume
            int volume = 50;
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\Volume";
            var key = m_currentUser.OpenSubKey(keyName);
            if (key != null)
            {
                // Both the missing key and the missing value give 50.
                volume = (int)Registry.GetValue(key.Name, "volume", 50);
                key.Close();
            }
            return volume;
        }

        public void GetCustomStatusStringOnlineList(Jid uid,
            ref List<ToolStripMenuItem> statusList)
        {
            // Cleared first, so a JID with no stored list ends with an empty menu list rather than
            // the caller's old items.
            statusList.Clear();
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusOnline\";
            var key = m_currentUser.OpenSubKey(keyName + uid.Str());
            string[] val = null;
            if (key != null)
            {
                if (key.ValueCount != 0)
                {
                    statusList.Clear();
                    val = new string[key.ValueCount];
                    val = (string[])Registry.GetValue(key.Name, "Online", null);
                }
                key.Close();
            }
            if (val != null)
            {
                foreach (string str in val)
                {
                    // Each stored string becomes a menu item with the online icon. Items keep the
                    // order in which the set method wrote them.
                    statusList.Add(new ToolStripMenuItem(str,
                        Resources.online));
                }
            }
        }

        public void SetCustomStatusStringOnlineList(Jid uid, 
            List<ToolStripMenuItem> statusList)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusOnline\";

            var key = m_currentUser.CreateSubKey(keyName + uid.Str());

            // Only the item texts are persisted. Icons and handlers are rebuilt on load, so each
            // entry maps to exactly one REG_MULTI_SZ string.
            var strings = new string[statusList.Count];
            int index = 0;
            foreach (var status in statusList)
            {
                strings[index] = status.Text;
                index++;
            }
            // An empty list writes an empty multi-string. The get method then yields no items.
            Registry.SetValue(key.Name, "Online", strings);
            key.Close();
        }

        public void GetCustomStatusStringBusyList(Jid uid, 
            ref List<ToolStripMenuItem> statusList)
        {
            // Same flow as the online list, but reading the Busy value under CustomStatusBusy.
            statusList.Clear();
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusBusy\";

            var key = m_currentUser.OpenSubKey(keyName + uid.Str());
            
            string[] val = null;
            if (key != null)
            {
                if (key.ValueCount != 0)
                {
                    statusList.Clear();
                    val = new string[key.ValueCount];
                    val = (string[])Registry.GetValue(key.Name, "Busy", null);
                }
                key.Close();
            }
            if (val != null)
            {
                foreach (string str in val)
                {
                    // Busy entries get the busy icon instead of the online one.
                    statusList.Add(new ToolStripMenuItem(str,
                        Resources.busy));
                }
            }
        }

        public void SetCustomStatusStringBusyList(Jid uid, 
            List<ToolStripMenuItem> statusList)
        {
            const string keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusBusy\";

            var key = m_currentUser.CreateSubKey(keyName + uid.Str());
            var strings = new string[statusList.Count];
            int index = 0;
            foreach (var status in statusList)
            {
                strings[index] = status.Text;
                index++;
            }
            // Overwrites the whole Busy list for this JID in one write, so removed items
            // disappear.
            Registry.SetValue(key.Name, "Busy", strings);
            key.Close();
        }

        /// <summary>
        /// Deletes both custom status lists for one JID. Each key is checked first because
        /// DeleteSubKey throws on a missing key.
        /// </summary>
        public void ClearCustomMessagesFromRegistry(Jid uid)
        {
            var keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusBusy\" + uid.Str();
            var key = m_currentUser.OpenSubKey(keyName);
            if (key != null)
            {
                key.Close();
                m_currentUser.DeleteSubKey(keyName);
            }

            keyName = @"Software\Melvizo, Inc.\MelvizoTalk\CustomStatusOnline\" + uid.Str();
            key = m_currentUser.OpenSubKey(keyName);
            if (key != null)
            {
                key.Close();
                m_currentUser.DeleteSubKey(keyName);
            }
        }

        /// <summary>
        /// Writes every preference field, creating the preferences key if needed. Strings and
        /// volumes go in as given, and booleans are turned into DWORD 0 or 1.
        /// </summary>
        internal void SetPreferencesToRegistry(SettingsStruct strt)
        {
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\preferences";
            var key = m_currentUser.CreateSubKey(strPath);

            Registry.SetValue(key.Name, "videodevicename", strt.videoDevice);
            Registry.SetValue(key.Name, "sipServer", strt.sipServer);
            Registry.SetValue(key.Name, "streamToWebBuddy", strt.streamToWebBuddy);

            Registry.SetValue(key.Name, "filePath", strt.fileSharePath);
            Registry.SetValue(key.Name, "conferenceServer", strt.conferenceServer);
            Registry.SetValue(key.Name, "shared", strt.sharedFolderPath);
            Registry.SetValue(key.Name, "speakerVolume", strt.speakerVolume);
            Registry.SetValue(key.Name, "micVolume", strt.micVolume);

            // Booleans are stored as 0 or 1 so GetSettings can read them back with an int cast and
            // Convert.ToBoolean.
            Registry.SetValue(key.Name, "streamToWeb", Convert.ToInt32(strt.enableStreamToWeb));
            Registry.SetValue(key.Name, "alertMainChat", Convert.ToInt32(strt.alertIncomingChat));
            Registry.SetValue(key.Name, "alertActiveChat", Convert.ToInt32(strt.alertActiveChat));
            Registry.SetValue(key.Name, "disableFileTransfer", Convert.ToInt32(strt.disableFileTransfer));
            Registry.SetValue(key.Name, "timeStamprec", Convert.ToInt32(strt.timestamp));
            Registry.SetValue(key.Name, "senderTimeStamp", Convert.ToInt32(strt.senderTimeStamp));
            Registry.SetValue(key.Name, "compactBuddyList", Convert.ToInt32(strt.compactBuddyList));
            Registry.SetValue(key.Name, "disableIncomingCall",Convert.ToInt32(strt.disableIncomingCall));
            // Saved too, so that the next login hands the engine the quality and audio devices last
            // handed to it here.
            Registry.SetValue(key.Name, "videoquality", (int)strt.videoquality);
            Registry.SetValue(key.Name, "inputaudiodevice", strt.inputaudiodevice);
            Registry.SetValue(key.Name, "outputaudiodevice", strt.outputaudiodevice);
            key.Close();
        }

        /// <summary>
        /// When preferences exist, every field is loaded and each absent value takes the default
        /// written here. When the key is absent, only the fields in the else branch are set, and
        /// the rest of strt keeps what the caller passed.
        /// </summary>
        internal void GetSettings(ref SettingsStruct strt)
        {
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\preferences";

            var key = m_currentUser.OpenSubKey(strPath);

            if (key != null)
            {
                // Incoming-chat alerts and stream-to-web default to on. The other flags default to
                // off.
                strt.alertIncomingChat = Convert.ToBoolean((int)Registry.GetValue(key.Name, "alertMainChat", 1));
                strt.alertActiveChat = Convert.ToBoolean((int)Registry.GetValue(key.Name, "alertActiveChat", 0));
                strt.disableIncomingCall = Convert.ToBoolean((int)Registry.GetValue(key.Name, "disableIncomingCall", 0));
                strt.disableFileTransfer = Convert.ToBoolean((int)Registry.GetValue(key.Name, "disableFileTransfer", 0));
                // The default received-files folder is a MelvizoTalk Received Files subfolder of
                // the user's Documents (Personal) folder.
                strt.fileSharePath = (string)Registry.GetValue(key.Name, "filePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    + @"\MelvizoTalk Received Files");
                strt.enableStreamToWeb = Convert.ToBoolean((int)Registry.GetValue(key.Name, "streamToWeb", 1));
                strt.streamToWebBuddy = (string)Registry.GetValue(key.Name, "streamToWebBuddy", "3001@voip-switch.example");
                strt.sipServer = (string)Registry.GetValue(key.Name, "sipServer", "sip@voip-switch.example");
                strt.conferenceServer = (string)Registry.GetValue(key.Name, "conferenceServer", "groupchat.google.com");
                strt.videoDevice = (string)Registry.GetValue(key.Name, "videodevicename", null);
                strt.sharedFolderPath = (string)Registry.GetValue(key.Name, "shared", null);
                strt.speakerVolume = (int)Registry.GetValue(key.Name, "speakerVolume", 0);
                strt.micVolume = (int)Registry.GetValue(key.Name, "micVolume", 0);
                strt.timestamp = Convert.ToBoolean((int)Registry.GetValue(key.Name, "timeStamprec", 0));
                strt.senderTimeStamp = Convert.ToBoolean((int)Registry.GetValue(key.Name, "senderTimeStamp", 0));
                strt.compactBuddyList = Convert.ToBoolean((int)Registry.GetValue(key.Name, "compactBuddyList", 0));
                // The quality enum was saved as its int value. It is cast back, and 0 is used when
                // nothing was saved.
                strt.videoquality = (quality_t)(int)Registry.GetValue(key.Name, "videoquality", 0);
                strt.inputaudiodevice = (string)Registry.GetValue(key.Name, "inputaudiodevice", null);
                strt.outputaudiodevice = (string)Registry.GetValue(key.Name, "outputaudiodevice", null);
                key.Close();
            }
            else
            {
                // The key-absent defaults mirror the per-value defaults of the branch above for
                // these fields only.
                strt.alertIncomingChat = true; ;
                strt.alertActiveChat = false;
                strt.disableIncomingCall = false;
                strt.disableFileTransfer = false;
                strt.enableStreamToWeb = true;
                strt.streamToWebBuddy = "3001@voip-switch.example";
                strt.fileSharePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    + @"\MelvizoTalk Received Files";
                strt.sipServer = "sip@voip-switch.example";
                strt.conferenceServer = "groupchat.google.com";
            }
        }

        internal void SetSIPGatewayToRegistry(Jid uid, string gateway)
        {
            // The JID string is appended straight to sipSettings with no separator. The same key
            // also parents the sipAccount(N) subkeys used by the other SIP methods.
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings" + uid.Str();

            var key = m_currentUser.OpenSubKey(strPath);
            if (key == null)
            {
                key = m_currentUser.CreateSubKey(strPath);
            }

            // Registry.SetValue opens its own handle by the full name, so writing works even
            // though the key may come from a read-only OpenSubKey.
            Registry.SetValue(key.Name, "sipGateway", gateway);
            key.Close();
        }
        internal string GetSipGateway(Jid uid)
        {
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings" + uid.Str();
            var key = m_currentUser.OpenSubKey(strPath);
            if (key == null)
            {
                return string.Empty;
            }
            // Empty string when the gateway value is missing, matching the missing-key case above.
            string strGateway = (string)Registry.GetValue(key.Name, "sipGateway", string.Empty);
            key.Close();
            return strGateway;
        }

        internal void SetSipInfoToRegistry(Jid uid, BelsaTo.SIPInfo strt)
        {
            // GetKeyToStore returns either the subkey of a stored account that CompareSipAccounts
            // says matches strt, or a newly created numbered subkey.
            var key = GetKeyToStore(uid, strt);

            int disable = Convert.ToInt32(strt.m_disable);
            int register = Convert.ToInt32(strt.m_registered);
            string server = strt.m_server;
            string gateway = strt.m_sipGateway;
            // Flags are stored as DWORD 0 or 1, and server and gateway as strings.
            Registry.SetValue(key.Name, "disable", disable);
            Registry.SetValue(key.Name, "register", register);
            Registry.SetValue(key.Name, "server", server);
            Registry.SetValue(key.Name, "gateway", gateway);

            // Each map entry i becomes a pair of values. For example, entry 2 is written as key2
            // and value2, and the readers rebuild the map from those pairs.
            for (int i = 0; i < strt.m_settingsMap.size(); i++)
            {
                Registry.SetValue(key.Name, "key" + i, strt.m_settingsMap.GetKey(i));
                Registry.SetValue(key.Name, "value" + i, strt.m_settingsMap.GetVal(i)); 
            }
            key.Close();
        }
        internal void SetSipInfoToRegistryIfExists(Jid uid, SIPInfo sipInfo)
        {
            // Looks for a stored account matching sipInfo and clears its register flag. Nothing is
            // created when no account matches.
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings";
            string usernamestrPath = strPath + uid.Str();
            var userKey = m_currentUser.OpenSubKey(usernamestrPath);
            if (userKey != null)
            {
                string[] sipAccounts = userKey.GetSubKeyNames();
                userKey.Close();
                if (sipAccounts != null)
                {
                    // Subkeys are visited in the order given by RegistrykeyComparator.
                    Array.Sort(sipAccounts, new RegistrykeyComparator());
                    string strTemp = string.Empty;
                    for (int i = 0; i < sipAccounts.Count(); i++)
                    {
                        strTemp = sipAccounts[i];
                        string accountPath = usernamestrPath + @"\" + strTemp;
                        var key = m_currentUser.OpenSubKey(accountPath);
                        var strt = new BelsaTo.SIPInfo();
                        strt.m_settingsMap = new BelsaTo.MelvizoMap();

                        // Each stored account is rebuilt with the same defaults used everywhere
                        // else, so CompareSipAccounts sees the same shape the writer produced.
                        strt.m_disable = Convert.ToBoolean((int)Registry.GetValue(key.Name, "disable", 0));
                        strt.m_registered = Convert.ToBoolean((int)Registry.GetValue(key.Name, "register", 0));
                        strt.m_server = (string)Registry.GetValue(key.Name, "server", "sip@voip-switch.example");
                        strt.m_sipGateway = (string)Registry.GetValue(key.Name, "gateway", string.Empty);
                        var valueNames = key.GetValueNames();
                        if (valueNames != null)
                        {
                            foreach (string keyName in valueNames)
                            {
                                // Only the keyN names are picked. The partner name is derived by
                                // replacing key with value, for example key3 becomes value3.
                                if (keyName.Contains("key"))
                                {
                                    string settingKey = (string)Registry.GetValue(key.Name, keyName, string.Empty);
                                    string settingValue = (string)Registry.GetValue(key.Name, keyName.Replace("key", "value"), string.Empty);
                                    strt.m_settingsMap.push_back(settingKey, settingValue);
                                }
                            }
                        }

                        // Only the first match is updated. Its register value is set to 0 and the
                        // loop ends.
                        if (HelperFunctions.CompareSipAccounts(sipInfo, strt))
                        {
                            Registry.SetValue(key.Name, "register", Convert.ToInt32(false));
                            key.Close();
                            return;
                        }
                        key.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Finds the subkey that holds sipInfo or makes a new one. The caller owns the returned key
        /// and must close it.
        /// </summary>
        private RegistryKey GetKeyToStore(Jid uid, SIPInfo sipInfo)
        {
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings";
            string usernamestrPath = strPath + uid.Str();
            var userKey = m_currentUser.OpenSubKey(usernamestrPath);
            RegistryKey keyCreated = null;
            if (userKey != null)
            {
                string[] sipAccounts = userKey.GetSubKeyNames();
                userKey.Close();
                if (sipAccounts != null)
                {
                    // Sorted so that, when nothing matches, the last element of the array is the
                    // one the next number is taken from.
                    Array.Sort(sipAccounts, new RegistrykeyComparator());
                    bool bfound = false;
                    string strTemp = string.Empty;
                    for (int i = 0; i < sipAccounts.Count(); i++)
                    {
                        strTemp = sipAccounts[i];
                        string accountPath = usernamestrPath + @"\" + strTemp;
                        var key = m_currentUser.OpenSubKey(accountPath);
                        var strt = new BelsaTo.SIPInfo();
                        strt.m_settingsMap = new BelsaTo.MelvizoMap();

                        strt.m_disable = Convert.ToBoolean((int)Registry.GetValue(key.Name, "disable", 0));
                        strt.m_registered = Convert.ToBoolean((int)Registry.GetValue(key.Name, "register", 0));
                        strt.m_server = (string)Registry.GetValue(key.Name, "server", "sip@voip-switch.example");
                        strt.m_sipGateway = (string)Registry.GetValue(key.Name, "gateway", string.Empty);
                        var valueNames = key.GetValueNames();
                        if (valueNames != null)
                        {
                            foreach (string keyName in valueNames)
                            {
                                if (keyName.Contains("key"))
                                {
                                    string settingKey = (string)Registry.GetValue(key.Name, keyName, string.Empty);
                                    string settingValue = (string)Registry.GetValue(key.Name, keyName.Replace("key", "value"), string.Empty);
                                    strt.m_settingsMap.push_back(settingKey, settingValue);
                                }
                            }
                        }

                        // A matching key is returned still open, and the loop stops. Non-matching
                        // keys are closed before the next one is checked.
                        if (HelperFunctions.CompareSipAccounts(sipInfo, strt))
                        {
                            keyCreated = key;
                            bfound = true;
                            break;
                        }
                        key.Close();
                    }

                    // The next number comes from the last sorted name. For example,
                    // "sipAccount(3)" loses its first 11 characters to give "3)", then its last
                    // character to give "3", which parses to 3 and increments to 4, so
                    // sipAccount(4) is created. With no subkeys strTemp stays empty, so num goes
                    // from 0 to 1.
                    if (!bfound)
                    {
                        string strnum = "0";
                        if (!string.IsNullOrEmpty(strTemp))
                        {
                            strnum = strTemp.Remove(0, "sipAccount(".Length);
                            strnum = strnum.Remove(strnum.Length - 1);
                        }
                        int num = 0;
                        int.TryParse(strnum, out num);
                        num++;
                        var strPath1 = usernamestrPath + @"\sipAccount(" + num + ")";
                        keyCreated = m_currentUser.CreateSubKey(strPath1);
                    }
                }
            }
            else
            {
                // With no per-JID key yet, the first account is always sipAccount(1). CreateSubKey
                // also creates the missing parent.
                keyCreated = m_currentUser.CreateSubKey(usernamestrPath + @"\sipAccount(1)");
            }

            return keyCreated;
        }
        /// <summary>
        /// Always replaces strt. It starts from a default, unregistered account and then takes a
        /// registered stored account if one exists.
        /// </summary>
        internal void GetSipInfoFromRegistry(Jid uid,ref BelsaTo.SIPInfo strt)
        {
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings";
            string usernamestrPath = strPath + uid.Str();
            var userKey = m_currentUser.OpenSubKey(usernamestrPath);
            // These defaults are what the caller gets back when the JID has no SIP key or no
            // accounts.
            strt = new BelsaTo.SIPInfo();
            strt.m_settingsMap = new BelsaTo.MelvizoMap();
            strt.m_disable = false;
            strt.m_registered = false;
            strt.m_disable = false;
            strt.m_registered = false;
            strt.m_server = "sip@voip-switch.example";
            strt.m_sipGateway = string.Empty;
            if (userKey == null)
            {
                return;
            }
            string[] sipAccounts = userKey.GetSubKeyNames();
            userKey.Close();

            if (strPath == null || sipAccounts.Count() == 0)
            {
                return;
            }
            SIPInfo[] sipInfos = null;
            // Every stored account is loaded, then scanned for the registered one.
            GetAllSipInfoFromRegistry(uid,ref sipInfos);
            if (sipInfos == null)
            {
                return ;
            }
            foreach (var sipInfo in sipInfos)
            {
                // There is no break, so when several accounts are registered, the last one in
                // GetSubKeyNames order wins.
                if(sipInfo.m_registered)
                {
                    strt = sipInfo;
                }
            }
            return ;
        }
        /// <summary>
        /// Fills sipInfo with one entry per sipAccount subkey, in GetSubKeyNames order rather than
        /// the comparator's order. When the per-JID key is absent, sipInfo is left as the caller
        /// passed it.
        /// </summary>
        internal void GetAllSipInfoFromRegistry(Jid uid,ref BelsaTo.SIPInfo[] sipInfo)
        {
            const string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings";
            string usernamestrPath = strPath + uid.Str();
            var userKey = m_currentUser.OpenSubKey(usernamestrPath);
            if (userKey != null)
            {
                string[] sipAccounts = userKey.GetSubKeyNames();
                userKey.Close();
                if (sipAccounts == null)
                {
                    return;
                }
                // The array is sized to the subkey count, so zero accounts give an empty array,
                // not null.
                var i = sipAccounts.Count();
                sipInfo = new BelsaTo.SIPInfo[i];

                for (int j = 0; j < i; j++)
                {
                    string accountPath = usernamestrPath + @"\" + sipAccounts[j];
                    var key = m_currentUser.OpenSubKey(accountPath);
                    sipInfo[j] = new BelsaTo.SIPInfo();
                    sipInfo[j].m_settingsMap = new BelsaTo.MelvizoMap();
				
                    sipInfo[j].m_disable = Convert.ToBoolean((int)Registry.GetValue(key.Name, "disable",0));
                    sipInfo[j].m_registered = Convert.ToBoolean((int)Registry.GetValue(key.Name, "register", 0));
                    sipInfo[j].m_server = (string)Registry.GetValue(key.Name, "server", "sip@voip-switch.example");
                    sipInfo[j].m_sipGateway = (string)Registry.GetValue(key.Name, "gateway", string.Empty);
                    var valueNames = key.GetValueNames();
                    if (valueNames != null)
                    {
                        foreach (string keyName in valueNames)
                        {
                            if (keyName.Contains("key"))
                            {
                                string settingKey = (string)Registry.GetValue(key.Name, keyName, string.Empty);
                                string settingValue = (string)Registry.GetValue(key.Name, keyName.Replace("key", "value"), string.Empty);
                                sipInfo[j].m_settingsMap.push_back(settingKey, settingValue);
                            }
                        }
                    }
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the first stored account whose contents match sipInfo. The remaining subkeys
        /// keep their numbers, so later numbering can skip values.
        /// </summary>
        internal void DeleteSipInfo(Jid uid, BelsaTo.SIPInfo sipInfo)
        {
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\sipSettings" + uid.Str();


            var userKey = m_currentUser.OpenSubKey(strPath);

            if (userKey == null)
            {
                return;
            }

            string[] sipAccounts = userKey.GetSubKeyNames();
            userKey.Close();

            if (strPath == null || sipAccounts.Count() == 0)
            {
                return;
            }

            // Each account is read back in full before comparing, because matching is by content
            // and not by subkey name.
            foreach(string account in sipAccounts)
            {
                string accountPath = strPath + @"\" + account;
                var keytoCheck = m_currentUser.OpenSubKey(accountPath);
                var storedInfo = new BelsaTo.SIPInfo();
                storedInfo.m_settingsMap = new BelsaTo.MelvizoMap();

                storedInfo.m_disable = Convert.ToBoolean((int)Registry.GetValue(keytoCheck.Name, "disable", 0));
                storedInfo.m_registered = Convert.ToBoolean((int)Registry.GetValue(keytoCheck.Name, "register", 0));
                storedInfo.m_server = (string)Registry.GetValue(keytoCheck.Name, "server", "sip@voip-switch.example");
                storedInfo.m_sipGateway = (string)Registry.GetValue(keytoCheck.Name, "gateway", string.Empty);
                var valueNames = keytoCheck.GetValueNames();
                if (valueNames != null)
                {
                    foreach (string keyName in valueNames)
                    {
                        if (keyName.Contains("key"))
                        {
                            string settingKey = (string)Registry.GetValue(keytoCheck.Name, keyName, string.Empty);
                            string settingValue = (string)Registry.GetValue(keytoCheck.Name, keyName.Replace("key", "value"), string.Empty);
                            storedInfo.m_settingsMap.push_back(settingKey, settingValue);
                        }
                    }
                }
                // Closed before the possible delete, since the handle is not needed afterwards.
                keytoCheck.Close();
                // DeleteSubKey removes only this account's subkey. The per-JID parent and its
                // gateway value stay.
                if (HelperFunctions.CompareSipAccounts(sipInfo, storedInfo))
                {
                    m_currentUser.DeleteSubKey(accountPath);
                    break;
                }
            }
        }
        /// <summary>
        /// Username and password are stored as REG_SZ strings under licensingInfo.
        /// GetLicenseUsername and GetLicensePassword read them back.
        /// </summary>
        internal void SaveLicenseUsernameAndPassword(string username,string password)
        {
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\licensingInfo";
            var key = m_currentUser.OpenSubKey(strPath);
            if (key == null)
            {
                key = m_currentUser.CreateSubKey(strPath);
            }

            Registry.SetValue(key.Name, "username", username);
            Registry.SetValue(key.Name, "password", password);
            key.Close();
        }
        internal string GetLicenseUsername()
        {
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\licensingInfo";
            var strUsername = string.Empty;
            var key  = m_currentUser.OpenSubKey(strPath);
            if (key != null)
            {
                // Read directly from the opened key. An absent key or value yields the empty
                // string.
                strUsername = (string)key.GetValue("username", string.Empty);
                key.Close();
            }
            return strUsername;
        }
        internal string GetLicensePassword()
        {
            string strPath = @"Software\Melvizo, Inc.\MelvizoTalk\licensingInfo";
            var strPassword = string.Empty;
            var key = m_currentUser.OpenSubKey(strPath);
            if (key != null)
            {
                strPassword = (string)key.GetValue("password", string.Empty);
                key.Close();
            }
            return strPassword;
        }
    }
}
