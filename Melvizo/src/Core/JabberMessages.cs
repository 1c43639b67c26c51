/*
 * Numeric message codes run from 197 to 371 with gaps, plus two far larger values, 3000 and 5000.
 * Every member has an explicit value, so moving lines around changes no number. A new code needs a
 * value that no other member uses: C# accepts duplicate enum values without error, and two names
 * would then compare equal. Casting an integer that no member names gives an unnamed value, not an
 * exception.
 */
namespace Melvizo.Core
{
    public enum JabberMessages
    {
        /// <summary>
        /// The three received-message variants, 197 to 199, sit just below the login and roster
        /// block that starts at 200.
        /// </summary>
        MSG_MESSAGE_RECEIVED_NORMAL = 197,
        MSG_MESSAGE_RECEIVED_SUBJECT_B = 198,
        MSG_MESSAGE_RECEIVED_SUBJECT = 199,
        MSG_END_BUDDYLIST = 200,
        MSG_LOGGEDIN = 201,
        MSG_LOGGEDOUT = 202,
        MSG_MESSAGE_RECEIVED = 203,
        MSG_STATUS_UPDATE = 204,
        MSG_BUDDY_RECEIVED = 205,
        MSG_SUBSCRIPTION_RECEIVED = 206,
        /// <summary>
        /// Value 207 is skipped, and so are 210 to 213 before LOGIN_RETRY; those numbers stay free.
        /// </summary>
        MSG_JABBERSTATECHANGE = 208,
        MSG_LOGGEDOUT_RECONNECT = 209,
        LOGIN_RETRY = 214,
        IDLETIMERRESET = 215,
        MSG_SMS_SUCCESS = 216,
        MSG_SMS_ERROR = 217,
        MSG_SMS_MESSAGE_REC = 218, //this is called when the user receives SMS  whose sender is not self.
        MSG_BALANCE_SUCCESS = 219,
        MSG_BALANCE_ERROR = 220,
        MSG_BALANCE_TIMEOUT = 221,
        MSG_RECHARGE_SUCCESS = 222,
        MSG_RECHARGE_ERROR = 223,
        MSG_RECHARGE_TIMEOUT = 224,
        MSG_KEY_TIMEOUT = 225,
        MSG_KEY_ERROR = 226,
        MSG_KEY_MATCHED = 227,
        MSG_RESOURCE_SUCCESS = 228,
        MSG_RESOURCE_ERROR = 229,
        MSG_OTA_SUCCESS = 230,
        MSG_OTA_ERROR = 231,
        MSG_ROSTER_ADD_ERROR = 234,
        MSG_MESSAGE_RECEIVED_OLD = 235,
        MSG_AUDIOVIDEO_FOCUSCHANGE = 243,
        MSG_AUDIOVIDEO_MYTERMINATE = 244,
        MSG_AUDIOVIDEO_RECTERMINATE = 245,
        MSG_OUT_AUDIOVIDEO = 246,
        MSG_AUDIOVIDEO_ACCEPTED = 247,
        MSG_AUDIOVIDEO_AWNSERED = 248,
        MSG_IN_AUDIOVIDEO = 249,
        MSG_RESET_DC = 252,
        MSG_CHANNELCHANGE_SUCCESS = 267,
        MSG_CHANNELCHANGE_ERROR = 268,
        MSG_CHANNELLIST_SUCCESS = 269,
        MSG_CHANNELLIST_ERROR = 270,
        MSG_DRAW_VIDEO_RECIEVED = 271,
        MSG_DRAW_VIDEO_SENT=272,
        MSG_DRAW_RECEIVE_TV_VIDEO=273,
        MSG_BUDDYVCARD_UPDATED = 274,
        MSG_MYVCARD_UPDATED = 275,
        MSG_VCARD_ERROR = 276,
        MSG_LEGACY_REGISTERED = 279,
        MSG_GET_STATUS_SUCCESS = 282,
        MSG_GET_STATUS_ERROR = 283,
        MSG_GET_SKIN_SUCCESS = 284,
        STOP_SMS_MESSAGE_TIMER =317,
        STOP_MISSEDCALL_TIMER = 318,
        MSG_FILESTATE = 319,
        MSG_FILEPROGRESS = 320,
        MSG_FILESHAREINIT = 321,
        MSG_FILESHARE_MANIFESTUPDATE = 322,
        MSG_CHANNEL_STATE = 323,
        MSG_CHANNEL_QUALITY_AUDIO = 324,
        MSG_CHANNEL_QUALITY_VIDEO = 325,
        MSG_RTT_RECIEVED = 326,
        MSG_FPS_RECVD = 327,
		MSG_SET_SYNC_CAPABILITY = 328,
        MSG_EXIT_APPLICATION = 329,
        /// <summary>
        /// The Facebook codes, 330 to 343, repeat the plain login, roster, status and vCard events
        /// under their own values, so the two sets never share a number.
        /// </summary>
        MSG_FACEBOOK_LOGGEDIN = 330,
        MSG_FACEBOOK_LOGGEDOUT = 331,
        MSG_FACEBOOK_JABBERSTATECHANGE = 332,
        MSG_FACEBOOK_BUDDY_RECEIVED = 333,
        MSG_FACEBOOK_END_BUDDYLIST = 334,
        MSG_FACEBOOK_STATUS_UPDATE = 335,
        MSG_FACEBOOK_MESSAGE_RECEIVED = 336,
        MSG_FACEBOOK_SUBSCRIPTION_RECEIVED = 337,
        MSG_FACEBOOK_BUDDYVCARD_UPDATED = 338,
        MSG_FACEBOOK_VCARD_ERROR = 339,
        MSG_FACEBOOK_FRIENDS_COMPLETED = 340,
        MSG_FACEBOOK_FRIENDS_STARTED = 341,
        MSG_FACEBOOK_FRIENDS_IMAGE = 342,
        MSG_CLOSE_FACEBOOK_INVITE_FORM = 343,
        MSG_FRIENDLIST = 344,
        MSG_GATEWAY_UPDATED = 345,
        MSG_SIP_REGISTER_QUERY_UPDATE = 346,
        MSG_SIP_REGISTERED = 347,
        MSG_SIP_UNREGISTERED = 348,
        MSG_SIP_ERROR = 349,
        MSG_CHANGEPASSWORD_SUCCESS = 350,
        MSG_CHANGEPASSWORD_ERROR   = 351,
        MSG_CHATROOM_DISCOVERED = 352,
        MSG_SIPLOGS = 353,
        MSG_SIP_GATEWAY_ERROR = 354,
        /// <summary>
        /// MUC codes 355 to 358 cover invite, join, status and leave; their error codes come later,
        /// at 369 and 370.
        /// </summary>
        MSG_MUC_INVITE_RECEIVED = 355,
        MSG_MUC_JOINED = 356,
        MSG_MUC_STATUS_UPDATE = 357,
        MSG_MUC_LEFT = 358,
        MSG_ROOM_LOOKUP_RESPONSE = 359,
        MSG_ROOM_LOOKUP_ERROR = 360,
        MSG_INFO_GET_UPDATE = 361,
        MSG_INFO_EXPIRED = 362,
        MSG_INFO_ERROR = 363,
        MSG_INFO_SET_UPDATE = 364,
        MSG_SIP_REGISTER_QUERY_ERROR = 365,
        /// <summary>
        /// Only named among the ignored codes; the engine sends none of them, so they take the
        /// next free numbers.
        /// </summary>
        MSG_SIP_REGISTER_ERROR = 366,
        MSG_SIP_UNREGISTER_ERROR = 367,
        MSG_SIP_CALL_ERROR = 368,
        MSG_MUC_JOIN_ERROR = 369,
        MSG_MUC_LEAVE_ERROR = 370,
        MSG_MUC_LOOKUP_RESPONSE = 371,
        /// <summary>
        /// MESSAGE_TIME_STAMP and MESSAGE_TIME_STAMP_END lie far above every other code, so no
        /// value from 3000 to 5000 can collide with the event codes 197 to 371.
        /// </summary>
        MESSAGE_TIME_STAMP = 3000,
        MESSAGE_TIME_STAMP_END = 5000
	}
    
}
