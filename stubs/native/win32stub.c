/*
 * Stand-in for the Win32 entry points (user32.dll, kernel32.dll, ...) that Mono on Linux does not have.
 * Every function answers as Windows does when the call fails: NULL, 0 or FALSE, and leaves any
 * structure passed by reference as it was. Built by NewControls/NewControls.csproj into
 * bin/libwin32stub.so and mapped per function by the <dllentry dll="libwin32stub.so" name="X" target="X"/>
 * lines of bin/<Assembly>.dll.config (source files next to this one).
 *
 * To add a function: one FAIL(Name) line here, one <dllentry> line in the config of the calling assembly.
 * The arguments are ignored (the C calling convention lets the caller pass any).
 */
#include <stdint.h>

#define FAIL(name) intptr_t name(void) { return 0; }

/* user32.dll, NewControls.Win32 */
FAIL(GetUpdateRect)
FAIL(ValidateRect)
FAIL(GetWindowRect)
FAIL(BeginPaint)
FAIL(EndPaint)
FAIL(GetDC)
FAIL(ReleaseDC)
FAIL(SendMessage)
FAIL(GetCursorPos)
FAIL(UpdateWindow)
FAIL(ShowScrollBar)
FAIL(GetScrollInfo)
FAIL(SetScrollInfo)
FAIL(PostMessage)
FAIL(GetWindowLong)

/* user32.dll / kernel32.dll, for other callers */
FAIL(LoadLibrary)
FAIL(HideCaret)

/* user32.dll, ApkInstallHelper (bring the running main program forward) */
FAIL(FindWindow)
FAIL(ShowWindow)

/* user32.dll, BraneTor.MainForm (XP look: font smoothing) */
FAIL(SystemParametersInfo)

/* user32/gdi32, GarviLin.MyOpaqueLayer: these work (see capture.c) */
#include "capture.c"
