/* Stand-ins for the Windows functions the framework calls, which Mono lacks:
   user32's LockWindowUpdate (TDE) and DrawText, and GDI32's SelectObject and DeleteObject (ExceptionDialog).
   There is no window update to lock and no GDI device context to draw on: LockWindowUpdate and DeleteObject
   report success, SelectObject returns the previously selected object (none), and DrawText measures nothing
   and returns 0, so ExceptionDialog logs "DrawText() failed" and keeps its text box's size. */
int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}

int DrawText(void *hDC, const char *lpString, int nCount, void *lpRect, unsigned int uFormat)
{
    (void)hDC; (void)lpString; (void)nCount; (void)lpRect; (void)uFormat;
    return 0;
}

void *SelectObject(void *hDC, void *hObject)
{
    (void)hDC; (void)hObject;
    return 0;
}

int DeleteObject(void *hObject)
{
    (void)hObject;
    return 1;
}
