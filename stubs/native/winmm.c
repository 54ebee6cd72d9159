/* Stand-in for winmm.dll (the Windows MCI API): mciSendStringA and mciGetErrorStringA for the
 * command strings that cController sends. It plays no audio: it keeps each open device's state
 * and play time, and writes a line to standard error for each open, play, stop and close. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>

#define ERR_UNRECOGNIZED_COMMAND 261
#define ERR_INVALID_DEVICE_NAME 263
#define ERR_FILE_NOT_FOUND 275
#define ERR_DUPLICATE_ALIAS 289
#define MAX_DEVICES 64

struct device {
    int used, playing;
    char alias[128], file[1024];
    long long length_ms, started_ms;
};

static struct device devices[MAX_DEVICES];

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static struct device *find(const char *alias)
{
    for (int i = 0; i < MAX_DEVICES; i++)
        if (devices[i].used && strcasecmp(devices[i].alias, alias) == 0)
            return &devices[i];
    return NULL;
}

/* Copies the next word of *p into out; a word in double quotes may hold spaces. */
static int next_word(const char **p, char *out, size_t size)
{
    const char *s = *p;
    size_t n = 0;
    while (*s == ' ' || *s == '\t') s++;
    if (!*s) return 0;
    char end = ' ';
    if (*s == '"') { end = '"'; s++; }
    while (*s && *s != end && !(end == ' ' && *s == '\t')) {
        if (n + 1 < size) out[n++] = *s;
        s++;
    }
    if (*s == '"') s++;
    out[n] = 0;
    *p = s;
    return 1;
}

static void finish_play(struct device *d)
{
    if (d->playing && now_ms() - d->started_ms >= d->length_ms) d->playing = 0;
}

static void close_device(struct device *d)
{
    fprintf(stderr, "winmm: close %s\n", d->alias);
    d->used = 0;
    d->playing = 0;
}

static int open_device(const char *rest)
{
    char word[1024], file[1024] = "", alias[128] = "";
    struct stat st;
    if (!next_word(&rest, file, sizeof file)) file[0] = 0;
    while (next_word(&rest, word, sizeof word))
        if (strcasecmp(word, "alias") == 0) next_word(&rest, alias, sizeof alias);
    if (!alias[0]) strncpy(alias, file, sizeof alias - 1);
    if (stat(file, &st) != 0 || !S_ISREG(st.st_mode)) return ERR_FILE_NOT_FOUND;
    if (find(alias)) return ERR_DUPLICATE_ALIAS;
    for (int i = 0; i < MAX_DEVICES; i++) {
        struct device *d = &devices[i];
        if (d->used) continue;
        memset(d, 0, sizeof *d);
        d->used = 1;
        strcpy(d->alias, alias);
        strcpy(d->file, file);
        /* 128 kbit/s: 16,000 bytes a second, at least one second. */
        d->length_ms = (long long)st.st_size * 1000 / 16000;
        if (d->length_ms < 1000) d->length_ms = 1000;
        fprintf(stderr, "winmm: open %s as %s (%lld ms)\n", file, alias, d->length_ms);
        return 0;
    }
    return ERR_UNRECOGNIZED_COMMAND;
}

int mciSendStringA(const char *command, char *ret, unsigned int retLen, void *callback)
{
    char verb[32], alias[128], word[64];
    const char *p = command;
    struct device *d;
    if (ret && retLen) ret[0] = 0;
    if (!command || !next_word(&p, verb, sizeof verb)) return ERR_UNRECOGNIZED_COMMAND;
    if (strcasecmp(verb, "open") == 0) return open_device(p);
    if (!next_word(&p, alias, sizeof alias)) return ERR_INVALID_DEVICE_NAME;
    if (strcasecmp(verb, "close") == 0 && strcasecmp(alias, "all") == 0) {
        for (int i = 0; i < MAX_DEVICES; i++)
            if (devices[i].used) close_device(&devices[i]);
        return 0;
    }
    d = find(alias);
    if (!d) return ERR_INVALID_DEVICE_NAME;
    if (strcasecmp(verb, "close") == 0) {
        close_device(d);
    } else if (strcasecmp(verb, "play") == 0) {
        d->playing = 1;
        d->started_ms = now_ms();
        fprintf(stderr, "winmm: play %s (%s)\n", d->alias, d->file);
    } else if (strcasecmp(verb, "stop") == 0) {
        d->playing = 0;
        fprintf(stderr, "winmm: stop %s\n", d->alias);
    } else if (strcasecmp(verb, "status") == 0) {
        if (!next_word(&p, word, sizeof word) || strcasecmp(word, "mode") != 0) return ERR_UNRECOGNIZED_COMMAND;
        finish_play(d);
        if (ret && retLen) snprintf(ret, retLen, "%s", d->playing ? "playing" : "stopped");
    } else if (strcasecmp(verb, "set") != 0 && strcasecmp(verb, "setaudio") != 0) {
        return ERR_UNRECOGNIZED_COMMAND;
    }
    return 0;
}

int mciGetErrorStringA(unsigned int error, char *buffer, unsigned int length)
{
    const char *text;
    switch (error) {
    case ERR_UNRECOGNIZED_COMMAND: text = "The specified command is not recognized by the MCI stand-in."; break;
    case ERR_INVALID_DEVICE_NAME: text = "The specified device is not open or is not recognized by MCI."; break;
    case ERR_FILE_NOT_FOUND: text = "The specified file cannot be found. Check the path and file name."; break;
    case ERR_DUPLICATE_ALIAS: text = "The specified alias is already being used by an open device."; break;
    default: text = NULL;
    }
    if (buffer && length) snprintf(buffer, length, "%s", text ? text : "Unknown MCI error.");
    return text != NULL;
}
