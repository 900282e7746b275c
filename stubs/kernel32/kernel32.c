/*
 * Stands in for the Windows profile API of Kernel32.dll (GetPrivateProfileString,
 * WritePrivateProfileString) that Ini in SettingPribors/src/Classes.cs imports.
 * Mono maps "Kernel32.dll" to this library through the <dllmap> in the program's App.config.
 *
 * Ini declares the imports with CharSet.Auto; Mono on Linux passes such strings (and the
 * StringBuilder buffer) as UTF-8 char*, so sizes and the return value count characters
 * (UTF-8 code points), as the Windows API counts TCHARs.
 * A '\' in the file path becomes '/'.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Путь Windows -> путь Linux */
static char *unixPath(const char *file)
{
    char *path = strdup(file);
    char *p;
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    return path;
}

/* Весь файл в память (NULL, если файла нет) */
static char *readFile(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long size;
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, f);
    text[size] = 0;
    fclose(f);
    return text;
}

/* Обрезка пробелов с обеих сторон участка [*b, *e) */
static void trim(const char **b, const char **e)
{
    while (*b < *e && (**b == ' ' || **b == '\t' || **b == '\r'))
        (*b)++;
    while (*e > *b && ((*e)[-1] == ' ' || (*e)[-1] == '\t' || (*e)[-1] == '\r'))
        (*e)--;
}

/* Строка [b, e) равна name без учёта регистра */
static int sameName(const char *b, const char *e, const char *name)
{
    size_t len = strlen(name);
    return (size_t)(e - b) == len && strncasecmp(b, name, len) == 0;
}

/* Строка - заголовок секции; имя секции в [*nb, *ne) */
static int isSection(const char *b, const char *e, const char **nb, const char **ne)
{
    trim(&b, &e);
    if (b == e || *b != '[')
        return 0;
    *nb = b + 1;
    *ne = memchr(*nb, ']', e - *nb);
    if (*ne == NULL)
        *ne = e;
    trim(nb, ne);
    return 1;
}

/* Строка - "ключ=значение" для ключа key; значение в [*vb, *ve) */
static int isKey(const char *b, const char *e, const char *key, const char **vb, const char **ve)
{
    const char *eq = memchr(b, '=', e - b);
    const char *kb = b, *ke = eq;
    if (eq == NULL)
        return 0;
    trim(&kb, &ke);
    if (!sameName(kb, ke, key))
        return 0;
    *vb = eq + 1;
    *ve = e;
    trim(vb, ve);
    return 1;
}

/* Копирование не более size-1 символов UTF-8; возвращает число скопированных символов */
static int copyValue(const char *b, const char *e, char *buf, int size)
{
    int chars = 0;
    char *out = buf;
    if (size <= 0)
        return 0;
    while (b < e)
    {
        const char *next = b + 1;
        while (next < e && (*next & 0xC0) == 0x80)
            next++;
        if (chars == size - 1)
            break;
        memcpy(out, b, next - b);
        out += next - b;
        b = next;
        chars++;
    }
    *out = 0;
    return chars;
}

int GetPrivateProfileString(const char *sSection, const char *sKey, const char *sDefault,
                            char *sValue, int iSize, const char *sFile)
{
    char *path = unixPath(sFile);
    char *text = readFile(path);
    const char *vb, *ve;
    int found = 0;
    free(path);
    if (text != NULL)
    {
        const char *line = text;
        int inSection = 0;
        while (*line && !found)
        {
            const char *end = strchr(line, '\n');
            const char *nb, *ne;
            if (end == NULL)
                end = line + strlen(line);
            if (isSection(line, end, &nb, &ne))
                inSection = sameName(nb, ne, sSection);
            else if (inSection && isKey(line, end, sKey, &vb, &ve))
                found = 1;
            line = *end ? end + 1 : end;
        }
    }
    if (!found)
    {
        if (sDefault == NULL)
            sDefault = "";
        vb = sDefault;
        ve = sDefault + strlen(sDefault);
        trim(&vb, &ve);
    }
    found = copyValue(vb, ve, sValue, iSize);
    free(text);
    return found;
}

int WritePrivateProfileString(const char *sSection, const char *sKey, const char *sValue,
                              const char *sFile)
{
    char *path = unixPath(sFile);
    char *text = readFile(path);
    FILE *f;
    const char *line, *insertAt = NULL, *replaceEnd = NULL;
    int inSection = 0, sectionFound = 0;
    if (text == NULL)
        text = strdup("");
    /* Ищем секцию и ключ: заменяем строку ключа или дописываем ключ в конец секции */
    line = text;
    while (*line && replaceEnd == NULL)
    {
        const char *end = strchr(line, '\n');
        const char *next, *nb, *ne, *vb, *ve;
        if (end == NULL)
            end = line + strlen(line);
        next = *end ? end + 1 : end;
        if (isSection(line, end, &nb, &ne))
        {
            if (inSection)
                break;
            inSection = sameName(nb, ne, sSection);
            if (inSection)
            {
                sectionFound = 1;
                insertAt = next;
            }
        }
        else if (inSection && isKey(line, end, sKey, &vb, &ve))
        {
            insertAt = line;
            replaceEnd = next;
        }
        else if (inSection)
        {
            const char *b = line, *e = end;
            trim(&b, &e);
            if (b != e)
                insertAt = next;
        }
        line = next;
    }
    f = fopen(path, "wb");
    free(path);
    if (f == NULL)
    {
        free(text);
        return 0;
    }
    if (sectionFound)
    {
        fwrite(text, 1, insertAt - text, f);
        /* строка без перевода в конце файла */
        if (insertAt > text && insertAt[-1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "%s=%s\r\n", sKey, sValue);
        if (replaceEnd == NULL)
            replaceEnd = insertAt;
        fputs(replaceEnd, f);
    }
    else
    {
        size_t len = strlen(text);
        fputs(text, f);
        if (len > 0 && text[len - 1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "[%s]\r\n%s=%s\r\n", sSection, sKey, sValue);
    }
    fclose(f);
    free(text);
    return 1;
}
