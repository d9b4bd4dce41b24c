/*
 * Stands in for Windows' user32.dll where it is missing: RegisterWindowMessage only.
 * Every process of the user's session that registers the same string, in any case, gets the
 * same ID: 0xC000 plus the string's line in a table file, locked with flock while it is read
 * and appended. Returns 0 for an empty string, a full table or a table it cannot open.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>

int RegisterWindowMessage(const char *name)
{
    const char *dir = getenv("XDG_RUNTIME_DIR");
    char path[4096], *line = NULL;
    size_t size = 0;
    ssize_t length;
    int id = 0xC000, found = 0;
    FILE *table;

    if (name == NULL || *name == '\0')
        return 0;
    snprintf(path, sizeof path, "%s/user32-window-messages", dir != NULL && *dir != '\0' ? dir : "/tmp");
    if ((table = fopen(path, "a+")) == NULL)
        return 0;
    flock(fileno(table), LOCK_EX);
    while (!found && (length = getline(&line, &size, table)) > 0)
    {
        if (line[length - 1] == '\n')
            line[length - 1] = '\0';
        if (!(found = strcasecmp(line, name) == 0))
            id++;
    }
    if (!found && id <= 0xFFFF)
        found = fprintf(table, "%s\n", name) > 0 && fflush(table) == 0;
    free(line);
    flock(fileno(table), LOCK_UN);
    fclose(table);
    return found ? id : 0;
}
