/* Stand-in for the iOS app's side of IOSLinking, not the app: each function prints its name and
   argument and returns true. */
#include <stdio.h>

#define BRIDGE(name) int name(const char *text) { printf(#name "(%s)\n", text); fflush(stdout); return 1; }

BRIDGE(_DebugLog)
BRIDGE(_RequestForParticular)
BRIDGE(_OnTicketDetermined)
BRIDGE(_OnAvatarDisplayed)
BRIDGE(_OnClapStart)
BRIDGE(_OnReset)
BRIDGE(_OnPhotoAcquired)
