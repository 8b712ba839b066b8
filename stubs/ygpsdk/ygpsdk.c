/* Stand-in for the game platform's native library (ygpsdk): the queue of callbacks its events leave for the game's thread. No platform runs here, so nothing queues one. */

typedef void (*callback)(void);

static callback queue[64];
static int queued;

/* Runs the queued callbacks in order, empties the queue and answers how many it ran. */
int RALLARIX_InvokeCallback(void)
{
	int ran = 0;

	while (ran < queued)
		queue[ran++]();
	queued = 0;
	return ran;
}
