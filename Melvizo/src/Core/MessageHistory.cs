/*
 * Pairs a Jid with the text of one message.
 */
using System;

namespace Melvizo.Core
{
    public struct MessageHistory
    {
        public Jid m_identifier;
        public String m_message;
    }
}
