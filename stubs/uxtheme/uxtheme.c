/* Stand-in for Windows' uxtheme.dll: DrawThemeParentBackground draws nothing and returns S_OK,
   so the toolbars' first paint goes on under Mono. Built by uxtheme.targets beside each toolbar. */
unsigned int DrawThemeParentBackground(void *hwnd, void *hdc, void *rect)
{
    return 0;
}
