/*
 * Stand-in for advapi32.dll (Windows security API). Only what the client calls on its jobs' paths:
 *   LookupAccountNameW(system, account, sid, &sidLength, domain, &domainLength, &use)
 * which MachineSidHelper calls with the computer's own name to get the machine SID (the station's id on
 * the application server). Here the machine SID is S-1-5-21-a-b-c, a, b and c taken from /etc/machine-id (or the
 * host name), so it stays the same on this computer; the domain is the account name itself. Other names fail.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

typedef uint16_t wchar16;

static uint32_t hash(const char *s, uint32_t h)
{
    for (; *s; s++) h = (h ^ (unsigned char)*s) * 16777619u;
    return h;
}

int LookupAccountNameW(const wchar16 *system, const wchar16 *account, unsigned char *sid, uint32_t *sidLength,
                       wchar16 *domain, uint32_t *domainLength, int *use)
{
    char id[256] = "";
    size_t n = 0, i;
    FILE *f = fopen("/etc/machine-id", "r");
    (void)system;
    if (f) { if (!fgets(id, sizeof id, f)) id[0] = 0; fclose(f); }
    if (!id[0]) gethostname(id, sizeof id);
    if (account == NULL) return 0;
    while (account[n]) n++;
    if (*sidLength < 24 || *domainLength < n + 1) {
        *sidLength = 24;
        *domainLength = (uint32_t)n + 1;
        return 0;
    }
    uint32_t sub[4] = { 21, hash(id, 2166136261u), hash(id, 16777619u), hash(id, 1u) & 0x7fffffff };
    sid[0] = 1; sid[1] = 4;
    memset(sid + 2, 0, 5); sid[7] = 5;
    for (i = 0; i < 4; i++) {
        sid[8 + 4 * i] = sub[i] & 0xff; sid[9 + 4 * i] = (sub[i] >> 8) & 0xff;
        sid[10 + 4 * i] = (sub[i] >> 16) & 0xff; sid[11 + 4 * i] = (sub[i] >> 24) & 0xff;
    }
    *sidLength = 24;
    for (i = 0; i <= n; i++) domain[i] = account[i];
    *domainLength = (uint32_t)n;
    *use = 3; /* SidTypeDomain */
    return 1;
}
