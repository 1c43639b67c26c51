/*
 * Declares the data structs, the delegate types whose function pointers are handed to the native
 * engine as callbacks, and the media type and status enums. Text from the engine arrives as IntPtr
 * arguments, so each callback must read the native memory itself. Bool parameters are marshaled as
 * single bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace BelsaTo
{
	public struct SipGatewayItem
	{
		public string m_jid;
		public string m_name;
	}

	public struct ManifestStruct
	{
		public int FileType;
		public string FileName;
		public int size;
		public int width;
		public int height;
	}

	/// <summary>
	/// Only this delegate names StdCall explicitly. The others use the default calling convention
	/// for unmanaged function pointers.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void MainCallBack
		(int state, System.IntPtr Jid, System.IntPtr name, System.IntPtr grpName,
		int show, System.IntPtr statusString);

	public delegate void AudioVideoStateChangeCallBack(int audioVideoState, System.IntPtr Jid, System.IntPtr name, System.IntPtr number, int type);
	public delegate void AudioVideoFocusChangeCallBack
		(System.IntPtr newjid, System.IntPtr oldJid, int newSessionType, int oldSessionType);
	/// <summary>
	/// Each bool is marshaled as U1, so the native side passes one byte per flag instead of a
	/// four-byte Win32 BOOL.
	/// </summary>
	public delegate void StatusChangeCallBack(
		int state,
		System.IntPtr jid,
		int pri,
		int show,
		System.IntPtr status,
		System.IntPtr nick,
		System.IntPtr photo_hash,
		[MarshalAs(UnmanagedType.U1)] bool available,
		int e_code,
		System.IntPtr e_str,
		[MarshalAs(UnmanagedType.U1)] bool feedback_probation,
		[MarshalAs(UnmanagedType.U1)] bool know_capabilities,
		[MarshalAs(UnmanagedType.U1)] bool voice_capability,
		[MarshalAs(UnmanagedType.U1)] bool pmuc_capability_,
		[MarshalAs(UnmanagedType.U1)] bool video_capability,
		[MarshalAs(UnmanagedType.U1)] bool camera_capability,
		[MarshalAs(UnmanagedType.U1)] bool fileshare_capability,
		[MarshalAs(UnmanagedType.U1)] bool is_google_client,
		System.IntPtr version,
		System.IntPtr sent_time);
	public delegate void FileShareCallBack(
		int jabbercode,
		int id,
		int type,
		int fileCount,
		int folderCount,
		int imageCount,
		System.IntPtr fileName,
		System.IntPtr jid,
		System.IntPtr status,
		System.IntPtr sizeDescription,
		[MarshalAs(UnmanagedType.U1)] bool one);

	public delegate void ChannelQualityCallBack(
		int jabbercode,
		System.IntPtr jid,
		double myFractionLost,
		double recieverFractionLost,
		uint cumLost,
		uint extMax,
		uint jitter,
		long byteSent,
		long packetSent,
		long bytesReceived,
		long packetRecieved,
		double rxBitrate,
		double txBitrate
		);

	/// <summary>
	/// The only callback that returns a value: a pointer handed back to the engine in reply to the
	/// login code, jid and password.
	/// </summary>
	public delegate System.IntPtr GoogleLoginCallBack(
		int code, System.IntPtr jid, System.IntPtr password);
}

namespace BelsaTo
{
	/// <summary>
	/// The values index AvailableMediaEntryClass.types, so their order follows that table.
	/// </summary>
	public enum type_t
	{
		/// <summary>
		/// Zero marks an unknown kind in both enums.
		/// </summary>
		unknown = 0,
		audio = 1,
		video = 2
	}

	/// <summary>
	/// The values index AvailableMediaEntryClass.statuses, so their order follows that table.
	/// </summary>
	public enum status_t
	{
		unknown = 0,
		sendrecv = 1,
		sendonly = 2,
		recvonly = 3,
		inactive = 4
	}
}
