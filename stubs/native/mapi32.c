/* Stand-in for the mail client behind a Simple MAPI library: exports MAPISendMail. It does the
 * client's work by writing the message as one new file into the outbox folder that the
 * environment variable MAPI_OUTBOX names. Built as libmapi32.so, handed to PE.Mapi with -DllPath. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

/* Windows' ULONG is 32 bits; pointers and ULONG_PTR are the machine's. */
typedef struct {
    uint32_t ulReserved;
    uint32_t ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    uint32_t ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    uint32_t ulReserved;
    uint32_t flFlags;
    uint32_t nPosition;
    char *lpszPathName;
    char *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    uint32_t ulReserved;
    char *lpszSubject;
    char *lpszNoteText;
    char *lpszMessageType;
    char *lpszDateReceived;
    char *lpszConversationID;
    uint32_t flFlags;
    MapiRecipDesc *lpOriginator;
    uint32_t nRecipCount;
    MapiRecipDesc *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static const char *text(const char *value)
{
    return value == NULL ? "" : value;
}

uint32_t MAPISendMail(uintptr_t session, uintptr_t uiParam, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
    const char *outbox = getenv("MAPI_OUTBOX");
    if (outbox == NULL || message == NULL) {
        return MAPI_E_FAILURE;
    }

    for (uint32_t i = 0; i < message->nFileCount; i++) {
        if (access(text(message->lpFiles[i].lpszPathName), F_OK) != 0) {
            return MAPI_E_ATTACHMENT_NOT_FOUND;
        }
    }

    char path[4096];
    snprintf(path, sizeof(path), "%s/message-XXXXXX", outbox);
    int fd = mkstemp(path);
    FILE *file = fd < 0 ? NULL : fdopen(fd, "w");
    if (file == NULL) {
        return MAPI_E_FAILURE;
    }

    for (uint32_t i = 0; i < message->nRecipCount; i++) {
        fprintf(file, "To: %s <%s>\n", text(message->lpRecips[i].lpszName), text(message->lpRecips[i].lpszAddress));
    }
    fprintf(file, "Subject: %s\n", text(message->lpszSubject));
    for (uint32_t i = 0; i < message->nFileCount; i++) {
        fprintf(file, "Attachment: %s <%s>\n", text(message->lpFiles[i].lpszFileName), message->lpFiles[i].lpszPathName);
    }
    fprintf(file, "\n%s\n", text(message->lpszNoteText));
    return fclose(file) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}
