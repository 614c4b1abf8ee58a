/*
 * Stand-in for TicketApiDll.dll (the identity agent's ticket API, a sign-in service of an outside maker). Only what
 * IdentityAgentProxy calls: _TcktApi_Initialize, _TcktApi_Finalize, _TcktApi_getTicket, _TcktApi_getNewTicket,
 * _TcktApi_getLastError. The agent signs in the user of the card in the reader (see gclib.c) and hands out the
 * ticket "IA-TICKET:technologist", which the stand-in server's login takes in an ImpaxToken.
 * A test chooses the agent's state with environment variables read at each call:
 *   IMPAX_STANDIN_CARD=removed      no card: TCK_API_ERR_TICKET_NOT_AVAILABLE (the client gives up);
 *   IMPAX_STANDIN_AGENT=offline     the authentication server is not reachable: TCK_API_ERR_AUTHSERVER_NOT_AVAILABLE
 *                                   (the client falls back to a ticket the card signs after a PIN).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define TCK_API_SUCCESS 0x0u
#define TCK_API_ERR_INVALID_INSTANCE_HANDLE 0x80100005u
#define TCK_API_ERR_BUFFER_TOO_SMALL 0x80100004u
#define TCK_API_ERR_TICKET_NOT_AVAILABLE 0x80100009u
#define TCK_API_ERR_AUTHSERVER_NOT_AVAILABLE 0x80400005u

static uint32_t lastError;

int32_t _TcktApi_Initialize(void) { lastError = TCK_API_SUCCESS; return 1; }
int64_t _TcktApi_Finalize(int32_t h) { (void)h; return 0; }

uint32_t _TcktApi_getTicket(int32_t h, char *buf, int32_t size, int32_t *used)
{
    static const char ticket[] = "IA-TICKET:technologist";
    const char *card = getenv("IMPAX_STANDIN_CARD"), *agent = getenv("IMPAX_STANDIN_AGENT");
    if (h != 1) lastError = TCK_API_ERR_INVALID_INSTANCE_HANDLE;
    else if (card && strcmp(card, "removed") == 0) lastError = TCK_API_ERR_TICKET_NOT_AVAILABLE;
    else if (agent && strcmp(agent, "offline") == 0) lastError = TCK_API_ERR_AUTHSERVER_NOT_AVAILABLE;
    else if (size < (int32_t)sizeof ticket) lastError = TCK_API_ERR_BUFFER_TOO_SMALL;
    else {
        memcpy(buf, ticket, sizeof ticket);
        *used = (int32_t)sizeof ticket - 1;
        lastError = TCK_API_SUCCESS;
    }
    return lastError;
}

uint32_t _TcktApi_getNewTicket(int32_t h, char *buf, int32_t size, int32_t *used)
{
    return _TcktApi_getTicket(h, buf, size, used);
}

uint32_t _TcktApi_getLastError(int32_t h) { (void)h; return lastError; }
