/*
 * Stand-in for the native pdf2image library that 010's PDFConverter calls through
 * [DllImport("pdf2image")]. It exports the functions PDFConverter imports, with the same
 * signatures, and hands the real work on to poppler's pdfinfo (page count) and pdftoppm
 * (one image per page at the requested resolution).
 *
 * Pages are numbered from 0 as PDFConverter passes them; page N is written to
 * OUTDIR/PREFIX<N+1>.<ext>, like the slide_<n>.jpg files PPTConverter writes.
 */
#include <errno.h>
#include <fcntl.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

extern char **environ;

#define RTN_OK 1
#define ERR_UNKNOWN -99
#define ERR_OVER_MAXTHREADS -1
#define ERR_FILE_UNEXIST -2
#define ERR_FILE_DAMAGED -3
#define ERR_FILE_RESTRICTED -4
#define ERR_INVALID_PAGE -5
#define ERR_CONVERT_FAILURE -8
#define ERR_INVALID_STREAM -9
#define ERR_INVALID_HANDLE -10

#define AP_PROP_OUTDIR 1
#define AP_PROP_PREFIX 2
#define AP_PROP_IMAGETYPE 5
#define AP_PROP_XDPI 7
#define AP_PROP_YDPI 8
#define AP_PROP_PAGECOUNT 20

#define AP_IMAGE_JPG 4
#define AP_IMAGE_PNG 5
#define AP_IMAGE_TIF 7

#define MAX_HANDLES 16

typedef struct
{
    int used;
    char file[4096];
    char ownerpw[256];
    char userpw[256];
    char outdir[4096];
    char prefix[256];
    int imagetype;
    int xdpi;
    int ydpi;
    int pagecount;
} Document;

static Document documents[MAX_HANDLES];

static Document *get_document(int handle)
{
    if (handle < 1 || handle > MAX_HANDLES || !documents[handle - 1].used)
    {
        return NULL;
    }
    return &documents[handle - 1];
}

/* Runs argv with stdin and stderr on /dev/null; stdout goes to out (up to size bytes) when out
   is given, else to /dev/null. Returns the exit code, or -1 when the program cannot run. */
static int run(char *const argv[], char *out, size_t size)
{
    int fds[2];
    pid_t pid;
    int status;
    size_t len = 0;
    posix_spawn_file_actions_t actions;

    if (pipe(fds) != 0)
    {
        return -1;
    }
    posix_spawn_file_actions_init(&actions);
    posix_spawn_file_actions_addopen(&actions, 0, "/dev/null", O_RDONLY, 0);
    posix_spawn_file_actions_addopen(&actions, 2, "/dev/null", O_WRONLY, 0);
    if (out != NULL)
    {
        posix_spawn_file_actions_adddup2(&actions, fds[1], 1);
    }
    else
    {
        posix_spawn_file_actions_addopen(&actions, 1, "/dev/null", O_WRONLY, 0);
    }
    posix_spawn_file_actions_addclose(&actions, fds[0]);
    posix_spawn_file_actions_addclose(&actions, fds[1]);
    if (posix_spawnp(&pid, argv[0], &actions, NULL, argv, environ) != 0)
    {
        posix_spawn_file_actions_destroy(&actions);
        close(fds[0]);
        close(fds[1]);
        return -1;
    }
    posix_spawn_file_actions_destroy(&actions);
    close(fds[1]);
    for (;;)
    {
        char buffer[1024];
        ssize_t n = read(fds[0], buffer, sizeof(buffer));
        if (n < 0 && errno == EINTR)
        {
            continue;
        }
        if (n <= 0)
        {
            break;
        }
        if (out != NULL && len + 1 < size)
        {
            size_t room = size - 1 - len;
            size_t take = (size_t)n < room ? (size_t)n : room;
            memcpy(out + len, buffer, take);
            len += take;
        }
    }
    close(fds[0]);
    if (out != NULL)
    {
        out[len] = '\0';
    }
    while (waitpid(pid, &status, 0) < 0)
    {
        if (errno != EINTR)
        {
            return -1;
        }
    }
    return WIFEXITED(status) ? WEXITSTATUS(status) : -1;
}

/* Adds the -opw/-upw arguments for the passwords that are not empty. */
static int add_passwords(Document *doc, char *argv[], int argc)
{
    if (doc->ownerpw[0] != '\0')
    {
        argv[argc++] = "-opw";
        argv[argc++] = doc->ownerpw;
    }
    if (doc->userpw[0] != '\0')
    {
        argv[argc++] = "-upw";
        argv[argc++] = doc->userpw;
    }
    return argc;
}

static void copy(char *target, size_t size, const char *value)
{
    snprintf(target, size, "%s", value != NULL ? value : "");
}

int apOpen(const char *lpFileName, const char *lpOwnerPw, const char *lpUserPw)
{
    struct stat st;
    char info[8192];
    char *argv[10];
    char *pages;
    int argc = 0;
    int code;
    int i;
    Document *doc = NULL;

    if (lpFileName == NULL || stat(lpFileName, &st) != 0 || !S_ISREG(st.st_mode))
    {
        return ERR_FILE_UNEXIST;
    }
    for (i = 0; i < MAX_HANDLES; i++)
    {
        if (!documents[i].used)
        {
            doc = &documents[i];
            break;
        }
    }
    if (doc == NULL)
    {
        return ERR_OVER_MAXTHREADS;
    }
    memset(doc, 0, sizeof(*doc));
    copy(doc->file, sizeof(doc->file), lpFileName);
    copy(doc->ownerpw, sizeof(doc->ownerpw), lpOwnerPw);
    copy(doc->userpw, sizeof(doc->userpw), lpUserPw);
    copy(doc->outdir, sizeof(doc->outdir), ".");
    doc->imagetype = AP_IMAGE_JPG;
    doc->xdpi = 72;
    doc->ydpi = 72;

    argv[argc++] = "pdfinfo";
    argc = add_passwords(doc, argv, argc);
    argv[argc++] = doc->file;
    argv[argc] = NULL;
    code = run(argv, info, sizeof(info));
    /* pdfinfo exits with 3 on a permissions error and 1 when the file cannot be read. */
    if (code == 3)
    {
        return ERR_FILE_RESTRICTED;
    }
    if (code < 0)
    {
        return ERR_UNKNOWN;
    }
    pages = strstr(info, "\nPages:");
    if (code != 0 || pages == NULL)
    {
        return ERR_FILE_DAMAGED;
    }
    doc->pagecount = atoi(pages + strlen("\nPages:"));
    doc->used = 1;
    return (int)(doc - documents) + 1;
}

int apClose(int nHandle)
{
    Document *doc = get_document(nHandle);
    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    doc->used = 0;
    return RTN_OK;
}

int apConvertPage(int nHandle, int nPageNo)
{
    Document *doc = get_document(nHandle);
    char page[16];
    char xdpi[16];
    char ydpi[16];
    char root[8192];
    char *argv[24];
    int argc = 0;

    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    if (nPageNo < 0 || nPageNo >= doc->pagecount)
    {
        return ERR_INVALID_PAGE;
    }
    snprintf(page, sizeof(page), "%d", nPageNo + 1);
    snprintf(xdpi, sizeof(xdpi), "%d", doc->xdpi);
    snprintf(ydpi, sizeof(ydpi), "%d", doc->ydpi);
    /* pdftoppm adds the extension to the root name given with -singlefile. */
    snprintf(root, sizeof(root), "%s/%s%d", doc->outdir, doc->prefix, nPageNo + 1);

    argv[argc++] = "pdftoppm";
    argv[argc++] = doc->imagetype == AP_IMAGE_PNG ? "-png" : doc->imagetype == AP_IMAGE_TIF ? "-tiff" : "-jpeg";
    argv[argc++] = "-f";
    argv[argc++] = page;
    argv[argc++] = "-l";
    argv[argc++] = page;
    argv[argc++] = "-rx";
    argv[argc++] = xdpi;
    argv[argc++] = "-ry";
    argv[argc++] = ydpi;
    argv[argc++] = "-singlefile";
    argc = add_passwords(doc, argv, argc);
    argv[argc++] = doc->file;
    argv[argc++] = root;
    argv[argc] = NULL;
    return run(argv, NULL, 0) == 0 ? RTN_OK : ERR_CONVERT_FAILURE;
}

int apConvert(int nHandle)
{
    Document *doc = get_document(nHandle);
    int i;
    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    for (i = 0; i < doc->pagecount; i++)
    {
        int result = apConvertPage(nHandle, i);
        if (result != RTN_OK)
        {
            return result;
        }
    }
    return RTN_OK;
}

/* The stream is given back as an int, which cannot hold an address in a 64-bit process, so
   this form is refused; apConvertPage writes the same image to a file. */
int apConvertPageToStream(int nHandle, int nPageNo, int *pMemStream, int *nSize)
{
    Document *doc = get_document(nHandle);
    (void)pMemStream;
    (void)nSize;
    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    if (nPageNo < 0 || nPageNo >= doc->pagecount)
    {
        return ERR_INVALID_PAGE;
    }
    return ERR_INVALID_STREAM;
}

int apSetProperty(int nHandle, int nIndex, const char *lpValue, int nValue, int nOther)
{
    Document *doc = get_document(nHandle);
    (void)nOther;
    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    switch (nIndex)
    {
        case AP_PROP_OUTDIR:
            copy(doc->outdir, sizeof(doc->outdir), lpValue);
            return RTN_OK;
        case AP_PROP_PREFIX:
            copy(doc->prefix, sizeof(doc->prefix), lpValue);
            return RTN_OK;
        case AP_PROP_IMAGETYPE:
            if (nValue != AP_IMAGE_JPG && nValue != AP_IMAGE_PNG && nValue != AP_IMAGE_TIF)
            {
                return ERR_UNKNOWN;
            }
            doc->imagetype = nValue;
            return RTN_OK;
        case AP_PROP_XDPI:
            doc->xdpi = nValue;
            return RTN_OK;
        case AP_PROP_YDPI:
            doc->ydpi = nValue;
            return RTN_OK;
        default:
            return ERR_UNKNOWN;
    }
}

int apGetProperty(int nHandle, int nIndex, int *pValue, int *nValue)
{
    Document *doc = get_document(nHandle);
    (void)pValue;
    if (doc == NULL)
    {
        return ERR_INVALID_HANDLE;
    }
    if (nIndex == AP_PROP_PAGECOUNT)
    {
        *nValue = doc->pagecount;
        return RTN_OK;
    }
    return ERR_UNKNOWN;
}
