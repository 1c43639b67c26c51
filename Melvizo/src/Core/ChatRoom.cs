using System.Collections.Generic;

namespace Melvizo.Core
{
    /// <summary>
    /// A group-chat room kept as a buddy. Its participants are keyed by occupant nick, the
    /// resource of the occupant's room address, and carry the name to show.
    /// </summary>
    public class ChatRoom : Buddy
    {
        private readonly Dictionary<string, string> m_participants;

        public ChatRoom(Jid roomJid, string name, string group)
            : base(roomJid, name, group)
        {
            m_participants = new Dictionary<string, string>();
        }

        public void AddMucParticipantsName(string participant, string nickname)
        {
            m_participants[participant] = nickname;
        }

        /// <summary>
        /// The name shown for the participant, or null when it is unknown.
        /// </summary>
        public string GetMucParticipantName(string participant)
        {
            string nickname;
            m_participants.TryGetValue(participant, out nickname);
            return nickname;
        }

        public bool IsParticipant(string participant)
        {
            return m_participants.ContainsKey(participant);
        }

        /// <summary>
        /// Takes the occupant's room address and removes the participant its resource names.
        /// </summary>
        public void RemoveMucParticipantsName(Jid occupant)
        {
            m_participants.Remove(occupant.resource());
        }
    }
}
