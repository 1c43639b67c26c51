/*
 * A stand-in for the two Windows functions Melvizo calls by P/Invoke that Mono on Linux lacks:
 * HideCaret (user32.dll, DialerTab) and InternetSetOption (wininet.dll, FacebookPage).
 * Melvizo.exe.config maps both DLL names to this library. Mono's text boxes draw their own caret
 * and its web browser keeps no WinINet session, so neither call has anything to act on here:
 * both do nothing and return FALSE, as Windows does when there is nothing to hide or set.
 * Built by Melvizo.csproj with the machine's C compiler into the output folder.
 */

int HideCaret(void *hWnd)
{
    (void)hWnd;
    return 0;
}

int InternetSetOption(void *hInternet, int dwOption, void *lpBuffer, int dwBufferLength)
{
    (void)hInternet;
    (void)dwOption;
    (void)lpBuffer;
    (void)dwBufferLength;
    return 0;
}
