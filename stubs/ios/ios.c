/* Stand-in for the game's iOS native plug-in, not the plug-in: each call writes one line. */
#include <stdio.h>

static float say(const char *name)
{
	printf("ios %s\n", name);
	fflush(stdout);
	return 0;
}

float IOSShowCBAds(void) { return say("IOSShowCBAds"); }
float IOSShowRateAlert(void) { return say("IOSShowRateAlert"); }
float IOSOpenRate(void) { return say("IOSOpenRate"); }
