/*
 * Stand-in for the Windows CE shell, \Windows\explorer.exe (desktop and task bar): the programs start it by
 * name when they hand the screen back to Windows CE. It says so and runs until the device goes off, that is
 * until the stubs/start.sh that started the programs ends (CE_BOOT_PID).
 *
 * Built by stubs/build.sh: gcc -O2 -o build/explorer.exe explorer.c
 */
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

int main(void)
{
    const char *boot = getenv("CE_BOOT_PID");
    pid_t session = boot ? (pid_t)atoi(boot) : 0;
    fprintf(stderr, "[WindowsCE stand-in] explorer.exe: the CE shell shows the desktop and the task bar\n");
    if (session <= 0) for (;;) pause();
    while (kill(session, 0) == 0) sleep(1);
    return 0;
}
