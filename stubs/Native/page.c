/* Stand-in for the web page that hosts a web build: the functions games import from "__Internal", recording each call. */
#include <string.h>

static char calls[8192];

static void record(const char *name)
{
    if (strlen(calls) + strlen(name) + 2 < sizeof calls) {
        strcat(calls, name);
        strcat(calls, ";");
    }
}

void StartedGame(void) { record("StartedGame"); }
void FinishedGame(void) { record("FinishedGame"); }
void FailedGame(void) { record("FailedGame"); }

const char *PageCalls(void) { return calls; }
void PageReset(void) { calls[0] = 0; }
