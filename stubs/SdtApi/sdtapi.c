/* Stand-in for sdtapi.dll, the driver of the ID card reader (SDT_* calls), which exists for
 * Windows only. The card on the reader is a text file named by the environment variable
 * SDTAPI_CARD, one field a line as key=value in UTF-8:
 *   Name, Sex (1 male, 2 female), Nation, Birth (yyyyMMdd), Address, ID, Authority,
 *   ValidFrom, ValidTo (yyyyMMdd).
 * The base message is written as the reader writes it: UTF-16LE fields padded with spaces,
 * name 15 chars, sex 1, nation 2, birth 8, address 35, ID 18, authority 15, valid from 8,
 * valid to 8. No variable or no such file: the reader has no card and the calls fail. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FOUND 0x9F
#define OK 0x90
#define NO_CARD 0x80
#define SELECT_FAILED 0x81
#define READ_FAILED 0x41

static const struct { const char *key; int chars; } fields[] = {
    {"Name", 15}, {"Sex", 1}, {"Nation", 2}, {"Birth", 8}, {"Address", 35},
    {"ID", 18}, {"Authority", 15}, {"ValidFrom", 8}, {"ValidTo", 8}};
#define NFIELDS (sizeof(fields) / sizeof(fields[0]))

static FILE *open_card(void)
{
    const char *path = getenv("SDTAPI_CARD");
    return path && *path ? fopen(path, "r") : NULL;
}

/* Writes the UTF-8 text as `chars` UTF-16LE characters, padded with spaces. */
static void put_utf16(unsigned char *out, const char *s, int chars)
{
    const unsigned char *p = (const unsigned char *)s;
    for (int i = 0; i < chars; i++) {
        unsigned int c = ' ';
        if (*p) {
            if (*p < 0x80) c = *p++;
            else if ((*p & 0xE0) == 0xC0 && p[1]) { c = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
            else if ((*p & 0xF0) == 0xE0 && p[1] && p[2]) { c = ((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
            else { c = '?'; p++; while ((*p & 0xC0) == 0x80) p++; }
        }
        out[2 * i] = c & 0xFF;
        out[2 * i + 1] = (c >> 8) & 0xFF;
    }
}

int SDT_StartFindIDCard(int iPort, unsigned char *pucManaInfo, int iIfOpen)
{
    FILE *f = open_card();
    if (!f) return NO_CARD;
    fclose(f);
    memset(pucManaInfo, 0, 4);
    return FOUND;
}

int SDT_SelectIDCard(int iPort, unsigned char *pucManaMsg, int iIfOpen)
{
    FILE *f = open_card();
    if (!f) return SELECT_FAILED;
    fclose(f);
    memset(pucManaMsg, 0, 8);
    return OK;
}

int SDT_ReadBaseMsg(int iPort, unsigned char *pucCHMsg, unsigned int *puiCHMsgLen,
                    unsigned char *pucPHMsg, unsigned int *puiPHMsgLen, int iIfOpen)
{
    char values[NFIELDS][256] = {{0}};
    char line[512];
    FILE *f = open_card();
    if (!f) return READ_FAILED;
    while (fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = 0;
        line[strcspn(line, " \t")] = 0;
        eq[1 + strcspn(eq + 1, "\r\n")] = 0;
        for (size_t i = 0; i < NFIELDS; i++)
            if (strcmp(line, fields[i].key) == 0) snprintf(values[i], sizeof values[i], "%s", eq + 1);
    }
    fclose(f);
    unsigned int at = 0;
    for (size_t i = 0; i < NFIELDS; i++) {
        put_utf16(pucCHMsg + at, values[i], fields[i].chars);
        at += 2 * fields[i].chars;
    }
    *puiCHMsgLen = at;
    *puiPHMsgLen = 0;
    return OK;
}
