/*
 * Stand-in for the three kernel32 calls that BeldeMex.IO.IniFile makes through DllImport
 * (GetPrivateProfileInt, GetPrivateProfileString, WritePrivateProfileString): Mono has no
 * kernel32, so the build compiles this file to libkernel32.so beside the program. It reads and
 * writes a plain ini file: "[section]" lines, then "key=value" lines.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE 70000

/* Finds key in section; copies its value to out (size n) and returns 1, or returns 0. */
static int find_value(const char *section, const char *key, char *out, int n, const char *file)
{
    FILE *f = fopen(file, "r");
    char line[LINE];
    int inside = 0;
    if (!f) return 0;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '[') {
            char *end = strchr(line, ']');
            if (end) *end = 0;
            inside = strcasecmp(line + 1, section) == 0;
        } else if (inside) {
            char *eq = strchr(line, '=');
            if (eq) {
                *eq = 0;
                if (strcasecmp(line, key) == 0) {
                    snprintf(out, n, "%s", eq + 1);
                    fclose(f);
                    return 1;
                }
            }
        }
    }
    fclose(f);
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *out, int n, const char *file)
{
    if (n <= 0) return 0;
    if (!section || !key || !find_value(section, key, out, n, file))
        snprintf(out, n, "%s", def ? def : "");
    return (int)strlen(out);
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[64];
    if (!section || !key || !find_value(section, key, value, sizeof value, file)) return def;
    return atoi(value);
}

/* Rewrites the file with key set to value; a null value deletes the key, a null key the section. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char *text = NULL, line[LINE];
    size_t size = 0;
    int inside = 0, done = 0, seen = 0;
    FILE *out, *f;
    if (!section) return 0;
    out = open_memstream(&text, &size);
    f = fopen(file, "r");
    while (f && fgets(line, sizeof line, f)) {
        char name[LINE];
        snprintf(name, sizeof name, "%s", line);
        name[strcspn(name, "\r\n")] = 0;
        if (name[0] == '[') {
            char *end = strchr(name, ']');
            if (inside && !done && key && value) { fprintf(out, "%s=%s\n", key, value); done = 1; }
            if (end) *end = 0;
            inside = strcasecmp(name + 1, section) == 0;
            if (inside) seen = 1;
            if (inside && !key) continue;
        } else if (inside) {
            char *eq;
            if (!key) continue;
            eq = strchr(name, '=');
            if (eq) {
                *eq = 0;
                if (strcasecmp(name, key) == 0) {
                    if (value && !done) fprintf(out, "%s=%s\n", key, value);
                    done = 1;
                    continue;
                }
            }
        }
        fputs(line, out);
        if (line[strlen(line) - 1] != '\n') fputc('\n', out);
    }
    if (f) fclose(f);
    if (!done && key && value) {
        if (!seen || !inside) fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    fclose(out);
    f = fopen(file, "w");
    if (!f) { free(text); return 0; }
    fwrite(text, 1, size, f);
    fclose(f);
    free(text);
    return 1;
}
