/*
 * kernel32 replacement for Linux: a small working stand-in for the Windows DLL, written in C.
 * Holds only the functions Solnetro calls: the INI file API of IniFile and RtlZeroMemory of
 * Secret. The build compiles it into libkernel32.so (DllImport "kernel32") and
 * kernel32.dll.so (DllImport "kernel32.dll"); on Windows the real DLL is used.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Trims spaces at both ends of s in place and returns the new start. */
static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Returns the section name of a "[name]" line (cut in place), else NULL. */
static char *section_name(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL)
        return NULL;
    *close = '\0';
    return trim(s + 1);
}

/* Returns the value of a "key=value" line whose key is key (cut in place), else NULL. */
static char *key_value(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (eq == NULL)
        return NULL;
    *eq = '\0';
    if (strcasecmp(trim(line), key) != 0)
        return NULL;
    return trim(eq + 1);
}

static void copy_out(const char *value, char *buffer, int size)
{
    int n = (int)strlen(value);
    if (size <= 0)
        return;
    if (n > size - 1)
        n = size - 1;
    memcpy(buffer, value, n);
    buffer[n] = '\0';
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *buffer, int size, const char *filePath)
{
    const char *result = defaultValue ? defaultValue : "";
    char *line = NULL, *name, *value, *found = NULL;
    size_t cap = 0;
    int inSection = 0;
    FILE *f = (section && key) ? fopen(filePath, "r") : NULL;

    while (f && found == NULL && getline(&line, &cap, f) != -1)
    {
        if ((name = section_name(line)) != NULL)
            inSection = strcasecmp(name, section) == 0;
        else if (inSection && (value = key_value(line, key)) != NULL)
            found = strdup(value);
    }
    if (f)
        fclose(f);
    free(line);
    copy_out(found ? found : result, buffer, size);
    free(found);
    return (int)strlen(buffer);
}

static void put_line(FILE *out, const char *line)
{
    fputs(line, out);
    if (line[0] == '\0' || line[strlen(line) - 1] != '\n')
        fputs("\n", out);
}

/* Sets key=value in section; a NULL value deletes the key, a NULL key the whole section. */
int WritePrivateProfileString(const char *section, const char *key, const char *value,
                              const char *filePath)
{
    char *line = NULL, *copy, *name, *text = NULL;
    size_t cap = 0, textSize = 0;
    int inSection = 0, done = 0, blanks = 0, ok;
    FILE *in, *out, *f;

    if (section == NULL)
        return 0;
    out = open_memstream(&text, &textSize);
    in = fopen(filePath, "r");
    while (in && getline(&line, &cap, in) != -1)
    {
        copy = strdup(line);
        if ((name = section_name(copy)) != NULL)
        {
            /* a key not found in its section is added after the section's last line */
            if (inSection && key && value && !done)
                fprintf(out, "%s=%s\n", key, value), done = 1;
            for (; blanks > 0; blanks--)
                fputs("\n", out);
            inSection = strcasecmp(name, section) == 0;
            if (!inSection || key)
                put_line(out, line);
        }
        else if (!inSection)
            put_line(out, line);
        else if (key == NULL)
            ; /* the deleted section's lines are left out */
        else if (*trim(copy) == '\0')
            blanks++;
        else
        {
            for (; blanks > 0; blanks--)
                fputs("\n", out);
            strcpy(copy, line);
            if (key_value(copy, key) == NULL)
                put_line(out, line);
            else if (!done)
            {
                if (value)
                    fprintf(out, "%s=%s\n", key, value);
                done = 1;
            }
        }
        free(copy);
    }
    if (in)
        fclose(in);
    free(line);
    if (key && value && !done)
    {
        if (!inSection)
            fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    for (; blanks > 0; blanks--)
        fputs("\n", out);
    fclose(out);

    f = fopen(filePath, "w");
    ok = f != NULL && fwrite(text, 1, textSize, f) == textSize;
    if (f)
        ok = fclose(f) == 0 && ok;
    free(text);
    return ok;
}

int RtlZeroMemory(void *dest, int length)
{
    memset(dest, 0, (size_t)length);
    return 1;
}
