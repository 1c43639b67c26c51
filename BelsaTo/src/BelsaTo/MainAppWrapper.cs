/*
 * Wraps a native engine object that lives in unmanaged memory and exposes it to managed code.
 * StartUp must run first: it stores the callbacks, allocates and zeroes the engine, and starts it
 * with the application folder converted to UTF-8. Most other methods forward straight to the
 * engine, and only SendVolume and GetDeviceInfo check whether it exists. Dispose and the finalizer
 * both end in ReleaseNative, which shuts the engine down, frees it and nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BelsaTo
{
	public partial class MainAppWrapper : IDisposable
	{
		/// <summary>
		/// Null until StartUp allocates the engine, and null again after ReleaseNative frees it.
		/// </summary>
		private unsafe CMainApp* m_mainApp;

		private MainCallBack m_mainCallBack;
		private AudioVideoFocusChangeCallBack m_audioVideoFocusChangeCallBack;
		private AudioVideoStateChangeCallBack m_audioVideoStateChangeCallBack;
		private StatusChangeCallBack m_statusChangeCallBack;
		private FileShareCallBack m_fileShareCallBack;
		private ChannelQualityCallBack m_channelQualityCallBack;
		private GoogleLoginCallBack m_googleLoginCallBack;

		public MainAppWrapper()
		{
			m_mainCallBack = null;
		}
		/// <summary>
		/// Runs only when Dispose was not called, so the engine is still shut down and freed.
		/// </summary>
		~MainAppWrapper()
		{
			Dispose(false);
		}
		/// <summary>
		/// Creates the engine and hands it the callbacks and the application folder. The fields
		/// keep the delegates alive for as long as the engine holds their function pointers.
		/// </summary>
		public unsafe void StartUp(MainCallBack mainCallBack, AudioVideoFocusChangeCallBack audioVideoFocusChangeCallBack,
			AudioVideoStateChangeCallBack audioVideoStateChangeCallBack, StatusChangeCallBack statusChangeCallBack,
			FileShareCallBack fileShareCallBack, ChannelQualityCallBack channelQualityCallBack,
			GoogleLoginCallBack googleLoginCallBack, string appDir){
			m_mainCallBack = mainCallBack;
			m_audioVideoFocusChangeCallBack = audioVideoFocusChangeCallBack;
			m_audioVideoStateChangeCallBack = audioVideoStateChangeCallBack;
			m_statusChangeCallBack = statusChangeCallBack;
			m_fileShareCallBack = fileShareCallBack;
			m_channelQualityCallBack = channelQualityCallBack;
			m_googleLoginCallBack = googleLoginCallBack;
			// AllocHGlobal does not zero its memory, so the next line sets the struct to its
			// default value before the engine uses it.
			m_mainApp = (CMainApp*) Marshal.AllocHGlobal(sizeof(CMainApp)).ToPointer();
			*m_mainApp = default(CMainApp);
			// The folder is passed as a native string built on the stack and released as soon as
			// StartUp returns.
			std.basic_string appDir8 = default(std.basic_string);
			MarshalStringToUtf8(appDir, &appDir8);
			m_mainApp->StartUp(Marshal.GetFunctionPointerForDelegate(m_mainCallBack),
				Marshal.GetFunctionPointerForDelegate(m_audioVideoFocusChangeCallBack),
				Marshal.GetFunctionPointerForDelegate(m_audioVideoStateChangeCallBack),
				Marshal.GetFunctionPointerForDelegate(m_statusChangeCallBack),
				Marshal.GetFunctionPointerForDelegate(m_fileShareCallBack),
				Marshal.GetFunctionPointerForDelegate(m_channelQualityCallBack),
				Marshal.GetFunctionPointerForDelegate(m_googleLoginCallBack), &appDir8);
			std.basic_string.Release(&appDir8);
		}
		public unsafe void SetIgnoreBadCert(bool set){
			m_mainApp->SetIgnoreBadCert(set);
		}
		public unsafe void UseTls(bool use){
			m_mainApp->UseTls(use);
		}
		public unsafe void DoLogin(bool reg){
			m_mainApp->DoLogin(reg);
		}
		public unsafe void DoLogOut(){
			m_mainApp->DoLogOut();
		}
		public unsafe string GetSelectedVideoW(){
			return new string(m_mainApp->GetSelectedVideoW());
		}
		public unsafe string GetSelectedAudioInputDeviceW(){
			return new string(m_mainApp->GetSelectedAudioInputDeviceW());
		}
		public unsafe string GetSelectedAudioOutputDeviceW(){
			return new string(m_mainApp->GetSelectedAudioOutputDeviceW());
		}
		public unsafe int GetSelectedVideoQualityW(){
			return m_mainApp->GetSelectedVideoQualityW();
		}
		public unsafe bool GetVideoBufferWrapper(byte** videoBuffer, int* ht, int* wid){
			return m_mainApp->GetVideoBufferWrapper(videoBuffer, ht, wid);
		}
		public unsafe bool GetVideoBufferWrapperSent(byte** videoBuffer, int* height, int* width){
			return m_mainApp->GetVideoBufferWrapperSent(videoBuffer, height, width);
		}
		public unsafe bool GetNumberOFChannelsW(int countW){
			return m_mainApp->GetNumberOFChannelsW(countW);
		}
		public unsafe bool GetChannelListW(sbyte** channelNameW, sbyte** channaelNumberW, sbyte** channelInfoW, int countW){
			return m_mainApp->GetChannelListW(channelNameW, channaelNumberW, channelInfoW, countW);
		}
		public unsafe void MyFreeW(void* buffer){
			m_mainApp->MyFreeW(buffer);
		}
		/// <summary>
		/// Does nothing before StartUp or after release, because the pointer is null then.
		/// </summary>
		public unsafe void SendVolume(int level){
			if(m_mainApp != null)
				m_mainApp->SendVolume(level);
		}
		public unsafe void SetMyPreviousStatusWrapper(){
			m_mainApp->SetMyPreviousStatusWrapper();
		}
		public unsafe void ClearJabberW(){
			m_mainApp->ClearJabberW();
		}
		public unsafe void StartSmsListenerW(){
			m_mainApp->StartSmsListenerW();
		}
		public unsafe void GetSkinW(){
			m_mainApp->GetSkinW();
		}

		public unsafe void CancelFileSendingW(int idW){
			m_mainApp->CancelFileSendingW(idW);
		}
		public unsafe void DenyIncomingFileW(int idW){
			m_mainApp->DenyIncomingFileW(idW);
		}

		public unsafe string GetServer(){
			return new string(m_mainApp->GetServer());
		}
		public unsafe string GetHostW(){
			return new string(m_mainApp->GetHostW());
		}
		public unsafe string GetResourceW(){
			return new string(m_mainApp->GetResourceW());
		}
		/// <summary>
		/// The text is copied into a managed string before MyFreeW frees the native buffer. Freeing
		/// first would make the copy read released memory.
		/// </summary>
		public unsafe string GetMyJidW(){
			sbyte* str = m_mainApp->GetMyJidW();
			string retVal = new string(str);
			m_mainApp->MyFreeW(str);
			return retVal;
		}
		public unsafe void GetKey(){
			m_mainApp->GetKey();
		}
		/// <summary>
		/// Forwards to the four-argument overload, with false as the last argument.
		/// </summary>
		public void SetDeviceInfo(string id, string pwd, string deviceType){
			SetDeviceInfo(id, pwd, deviceType,false);
		}
		public unsafe void GetDeviceInfo(){
			if(m_mainApp != null)
				m_mainApp->GetDeviceInfo(false);
		}
		public unsafe void GetDeviceInfo(bool delay){
			if(m_mainApp != null)
				m_mainApp->GetDeviceInfo(delay);
		}
		/// <summary>
		/// Copies the string to unmanaged UTF-16, measures it, encodes it to UTF-8 in a
		/// NUL-terminated buffer, assigns that buffer to the native string, then frees both
		/// buffers. For "ab", sz is 2, count is 2, and the buffer is 3 bytes with the terminator at
		/// str[2]. A null s gives a zero pointer, so os is left untouched.
		/// </summary>
		private unsafe void MarshalStringToUtf8(string s, std.basic_string* os)
		{
			IntPtr p = Marshal.StringToHGlobalUni(s);
			char* utf16 = (char*) p.ToPointer();
			if(utf16 != null)
			{
				os->clear();
				int sz = WideLength(utf16);
				// The framework's UTF-8 encoder gives the number of bytes needed, e.g. 2 for "é".
				int count = Encoding.UTF8.GetByteCount(utf16, sz);
				// One extra byte for the terminator, because the length passed excludes the NUL
				// and the encoder writes none. An empty string gives count 0 and a buffer
				// holding just the terminator.
				sbyte* str = (sbyte*) Marshal.AllocHGlobal(count+1).ToPointer();
				int length = WideLength(utf16);
				// GetBytes returns the number of bytes written, which then serves as the index of
				// the terminator.
				count = Encoding.UTF8.GetBytes(utf16, length, (byte*) str, count);
				str[count] = 0;
				os->assign(str);

				Marshal.FreeHGlobal(new IntPtr(str));
				Marshal.FreeHGlobal(new IntPtr(utf16));
			}
		}
		/// <summary>
		/// Counts UTF-16 units up to the first NUL, so a string with an embedded NUL is measured
		/// only up to it.
		/// </summary>
		private static unsafe int WideLength(char* text)
		{
			int length = 0;
			while (text[length] != '\0')
				length++;
			return length;
		}
		/// <summary>
		/// Shuts the engine down and frees it; a second call finds nothing left to free.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			if(m_mainApp != null)
			{
				m_mainApp->Shutdown();
				Marshal.FreeHGlobal(new IntPtr(m_mainApp));
				m_mainApp = null;
			}
		}
		/// <summary>
		/// Both the finalizer path and the Dispose path free only the native engine.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			ReleaseNative();
		}
		public void Dispose()
		{
			Dispose(true);
			// The engine is already released, so the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
		}
	}
}
