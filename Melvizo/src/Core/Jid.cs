using System;

namespace Melvizo.Core
{
    /// <summary>
    /// A Jabber address node@domain/resource. The engine hands over full, bare and domain-only
    /// addresses, and the UI also wraps pseudo addresses ("Me", a group-chat nickname) in it, so
    /// any text is accepted: null or "" gives an empty, invalid Jid. Each part is "" when absent,
    /// never null. The parts keep their case; comparisons ignore it, as XMPP addresses do.
    /// </summary>
    public class Jid
    {
        private readonly string m_node;
        private readonly string m_domain;
        private readonly string m_resource;

        public Jid(string s)
        {
            m_node = m_domain = m_resource = string.Empty;
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            // The resource is everything after the first '/', and the node everything before the
            // first '@' ahead of it.
            int slash = s.IndexOf('/');
            if (slash >= 0)
            {
                m_resource = s.Substring(slash + 1);
                s = s.Substring(0, slash);
            }
            int at = s.IndexOf('@');
            if (at >= 0)
            {
                m_node = s.Substring(0, at);
                s = s.Substring(at + 1);
            }
            m_domain = s;
        }

        private Jid(string node, string domain)
        {
            m_node = node;
            m_domain = domain;
            m_resource = string.Empty;
        }

        public string node()
        {
            return m_node;
        }

        public string domain()
        {
            return m_domain;
        }

        public string resource()
        {
            return m_resource;
        }

        /// <summary>
        /// The address as text, absent parts left out: "node@domain/resource", "domain" or "".
        /// </summary>
        public string Str()
        {
            string str = m_domain;
            if (m_node.Length != 0)
            {
                str = m_node + "@" + str;
            }
            if (m_resource.Length != 0)
            {
                str += "/" + m_resource;
            }
            return str;
        }

        /// <summary>
        /// The same address without its resource.
        /// </summary>
        public Jid BareJid()
        {
            return new Jid(m_node, m_domain);
        }

        /// <summary>
        /// True when node and domain match, whatever the resources; false for null.
        /// </summary>
        public bool BareEquals(Jid other)
        {
            return other != null
                && string.Equals(m_node, other.m_node, StringComparison.OrdinalIgnoreCase)
                && string.Equals(m_domain, other.m_domain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A domain is required; neither it nor the node may hold white space, and the domain no
        /// further '@'.
        /// </summary>
        public bool IsValid()
        {
            return m_domain.Length != 0 && m_domain.IndexOf('@') < 0 && !HasWhiteSpace(m_domain) && !HasWhiteSpace(m_node);
        }

        private static bool HasWhiteSpace(string s)
        {
            foreach (char c in s)
            {
                if (char.IsWhiteSpace(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
