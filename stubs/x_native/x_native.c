/*
 * Stand-in for the game's native library x_native (App.Native.NativeMethods' DllImport("x_native")),
 * only the functions NativeMethods declares:
 *   asset_*  read a file of the app's packaged assets: ":builtin/NAME" is NAME under the packaged-assets
 *            folder ($X_NATIVE_ASSETS, else the build's data/StreamingAssets); any other path is a plain file;
 *   arc_*    extract any archive that libarchive reads into a folder, on a worker thread, with progress;
 *   _gl_getString gives NULL; r and gss decode and sign nothing (hidden strings stay hidden).
 */
#include <archive.h>
#include <archive_entry.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifndef X_NATIVE_ASSETS_DIR
#define X_NATIVE_ASSETS_DIR "data/StreamingAssets"
#endif

#define EXPORT __attribute__((visibility("default")))

/* ":builtin/NAME" -> the packaged-assets folder's NAME; other paths as they are. The caller frees. */
static char *resolve(const char *path)
{
    static const char prefix[] = ":builtin/";
    if (path == NULL) return NULL;
    if (strncmp(path, prefix, sizeof prefix - 1) != 0) return strdup(path);
    const char *root = getenv("X_NATIVE_ASSETS");
    if (root == NULL || *root == '\0') root = X_NATIVE_ASSETS_DIR;
    const char *name = path + sizeof prefix - 1;
    char *full = malloc(strlen(root) + strlen(name) + 2);
    sprintf(full, "%s/%s", root, name);
    return full;
}

/* ---- asset_* : a packaged asset read as a file ---- */

EXPORT FILE *asset_open(const char *path)
{
    char *full = resolve(path);
    FILE *f = full ? fopen(full, "rb") : NULL;
    if (f == NULL) fprintf(stderr, "x_native: cannot open asset %s\n", path ? path : "(null)");
    free(full);
    return f;
}

EXPORT void asset_close(FILE *f)
{
    if (f) fclose(f);
}

EXPORT int asset_seek(FILE *f, int offset, int whence)
{
    if (f == NULL || fseek(f, offset, whence) != 0) return -1;
    return (int)ftell(f);
}

EXPORT int asset_tell(FILE *f)
{
    return f ? (int)ftell(f) : -1;
}

EXPORT int asset_getLength(FILE *f)
{
    if (f == NULL) return 0;
    long at = ftell(f);
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, at, SEEK_SET);
    return (int)len;
}

EXPORT int asset_read(FILE *f, unsigned char *buf, int count)
{
    return f ? (int)fread(buf, 1, (size_t)count, f) : 0;
}

/* ---- arc_* : extraction of an archive on a worker thread ---- */

typedef struct
{
    char *path;               /* the archive file */
    char *dest;               /* the folder it goes into */
    pthread_t thread;
    int started;
    pthread_mutex_t lock;
    volatile int done;
    long long total, written; /* bytes of all entries, bytes written so far */
    long long fileSize, fileWritten;
    char *fileName;           /* the entry being written */
} Arc;

static struct archive *open_reader(const char *path)
{
    struct archive *a = archive_read_new();
    archive_read_support_filter_all(a);
    archive_read_support_format_all(a);
    if (archive_read_open_filename(a, path, 65536) != ARCHIVE_OK)
    {
        fprintf(stderr, "x_native: cannot read archive %s: %s\n", path, archive_error_string(a));
        archive_read_free(a);
        return NULL;
    }
    return a;
}

static void *extract_thread(void *p)
{
    Arc *arc = p;
    struct archive_entry *entry;
    struct archive *a = open_reader(arc->path);
    if (a != NULL)
    {
        /* First pass: the sizes of the entries, for the total progress. */
        long long total = 0;
        while (archive_read_next_header(a, &entry) == ARCHIVE_OK)
        {
            total += archive_entry_size(entry);
            archive_read_data_skip(a);
        }
        archive_read_free(a);
        arc->total = total;
        a = open_reader(arc->path);
    }
    if (a != NULL)
    {
        struct archive *disk = archive_write_disk_new();
        archive_write_disk_set_options(disk, ARCHIVE_EXTRACT_TIME | ARCHIVE_EXTRACT_SECURE_NODOTDOT | ARCHIVE_EXTRACT_SECURE_SYMLINKS);
        archive_write_disk_set_standard_lookup(disk);
        char buf[65536];
        int r;
        while ((r = archive_read_next_header(a, &entry)) == ARCHIVE_OK)
        {
            const char *name = archive_entry_pathname(entry);
            char *target = malloc(strlen(arc->dest) + strlen(name) + 2);
            sprintf(target, "%s/%s", arc->dest, name);
            pthread_mutex_lock(&arc->lock);
            free(arc->fileName);
            arc->fileName = strdup(name);
            arc->fileSize = archive_entry_size(entry);
            arc->fileWritten = 0;
            pthread_mutex_unlock(&arc->lock);
            archive_entry_set_pathname(entry, target);
            free(target);
            if (archive_write_header(disk, entry) != ARCHIVE_OK)
            {
                fprintf(stderr, "x_native: %s: %s\n", name, archive_error_string(disk));
                continue;
            }
            la_ssize_t n;
            while ((n = archive_read_data(a, buf, sizeof buf)) > 0)
            {
                archive_write_data(disk, buf, (size_t)n);
                arc->fileWritten += n;
                arc->written += n;
            }
            if (n < 0) fprintf(stderr, "x_native: %s: %s\n", arc->path, archive_error_string(a));
            archive_write_finish_entry(disk);
        }
        if (r != ARCHIVE_EOF) fprintf(stderr, "x_native: %s: %s\n", arc->path, archive_error_string(a));
        archive_write_free(disk);
        archive_read_free(a);
    }
    arc->done = 1;
    return NULL;
}

EXPORT Arc *arc_openAsset(const char *path)
{
    Arc *arc = calloc(1, sizeof(Arc));
    arc->path = resolve(path);
    pthread_mutex_init(&arc->lock, NULL);
    return arc;
}

EXPORT void arc_extract(Arc *arc, const char *path)
{
    if (arc == NULL || arc->started) return;
    arc->dest = strdup(path ? path : ".");
    arc->started = 1;
    if (arc->path == NULL || pthread_create(&arc->thread, NULL, extract_thread, arc) != 0)
    {
        arc->started = 0;
        arc->done = 1;
    }
}

EXPORT int arc_isExtractDone(Arc *arc)
{
    return arc == NULL || arc->done;
}

/* A copy made with malloc: the caller's marshaller frees it. */
EXPORT char *arc_getCurrentFileName(Arc *arc)
{
    if (arc == NULL) return NULL;
    pthread_mutex_lock(&arc->lock);
    char *name = arc->fileName ? strdup(arc->fileName) : NULL;
    pthread_mutex_unlock(&arc->lock);
    return name;
}

EXPORT float arc_getCurrentFileExtractPercent(Arc *arc)
{
    if (arc == NULL || arc->done) return 1.0f;
    return arc->fileSize > 0 ? (float)arc->fileWritten / (float)arc->fileSize : 0.0f;
}

EXPORT float arc_getTotalExtractPercent(Arc *arc)
{
    if (arc == NULL || arc->done) return 1.0f;
    return arc->total > 0 ? (float)arc->written / (float)arc->total : 0.0f;
}

EXPORT void arc_close(Arc *arc)
{
    if (arc == NULL) return;
    if (arc->started) pthread_join(arc->thread, NULL);
    free(arc->path);
    free(arc->dest);
    free(arc->fileName);
    pthread_mutex_destroy(&arc->lock);
    free(arc);
}

/* ---- strings, decoding, signing: nothing hidden is revealed ---- */

EXPORT const char *_gl_getString(int id)
{
    (void)id;
    return NULL;
}

/* The resource decoder: the data is plain, so the output is the input. */
EXPORT void r(const unsigned char *bytes, int len, unsigned char *outBytes)
{
    if (len > 0) memmove(outBytes, bytes, (size_t)len);
}

/* The signature: none (zero bytes written). */
EXPORT int gss(const unsigned char *bytes, int len, unsigned char *outBytes)
{
    (void)bytes; (void)len; (void)outBytes;
    return 0;
}
