/* Stand-in for Windows' user32 LockWindowUpdate under Mono: there is no window update to lock, so it reports success. */
int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}
