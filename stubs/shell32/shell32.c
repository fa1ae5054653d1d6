/* Stand-in for the Windows shell's file operations (shell32's SHFileOperationW), which do not
 * exist here. Built into libshell32.so beside DallaDex.exe, where Mono finds it for
 * [DllImport("shell32.dll")]. It copies, moves, renames and deletes files and folders on the real
 * file system, reading its lists as the shell does: UTF-16 paths, each ended by a NUL, the list
 * by a second NUL; backslashes are path separators. */
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define FO_MOVE 1
#define FO_COPY 2
#define FO_DELETE 3
#define FO_RENAME 4
#define FOF_MULTIDESTFILES 0x0001
#define FOF_RENAMEONCOLLISION 0x0008
#define MAX_FILES 4096

typedef struct {
	void *hwnd;
	uint32_t wFunc;
	const uint16_t *pFrom;
	const uint16_t *pTo;
	int16_t fFlags;
	int32_t fAnyOperationsAborted;
	void *hNameMappings;
	const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCTW;

/* One UTF-16 path to UTF-8, with backslashes turned into slashes; returns the next entry. */
static const uint16_t *next_path(const uint16_t *p, char *out, size_t size)
{
	size_t n = 0;
	for (; *p; p++) {
		uint32_t c = *p;
		if (c >= 0xD800 && c < 0xDC00 && p[1] >= 0xDC00 && p[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (p[1] - 0xDC00); p++; }
		if (c == '\\') c = '/';
		if (n + 4 >= size) continue;
		if (c < 0x80) out[n++] = (char)c;
		else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
		else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
	}
	out[n] = 0;
	return p + 1;
}

/* The entries of a double-NUL list. */
static int read_list(const uint16_t *p, char **paths)
{
	int count = 0;
	char buf[4096];
	while (p && *p && count < MAX_FILES) {
		p = next_path(p, buf, sizeof buf);
		paths[count++] = strdup(buf);
	}
	return count;
}

static int is_dir(const char *path) { struct stat st; return stat(path, &st) == 0 && S_ISDIR(st.st_mode); }
static int exists(const char *path) { struct stat st; return lstat(path, &st) == 0; }
static const char *base_name(const char *path) { const char *s = strrchr(path, '/'); return s ? s + 1 : path; }

/* A free name beside target: "name (2).ext", "name (3).ext", ... */
static void free_name(const char *target, char *out, size_t size)
{
	const char *base = base_name(target), *dot = strrchr(base, '.');
	size_t stem = dot && dot != base ? (size_t)(dot - target) : strlen(target);
	for (int i = 2; ; i++) {
		snprintf(out, size, "%.*s (%d)%s", (int)stem, target, i, dot && dot != base ? dot : "");
		if (!exists(out)) return;
	}
}

static int remove_all(const char *path)
{
	if (!is_dir(path)) return unlink(path) == 0 ? 0 : errno;
	DIR *d = opendir(path);
	if (!d) return errno;
	struct dirent *e;
	int err = 0;
	char child[4096];
	while ((e = readdir(d)) != NULL) {
		if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
		snprintf(child, sizeof child, "%s/%s", path, e->d_name);
		if (!err) err = remove_all(child);
	}
	closedir(d);
	return err ? err : rmdir(path) == 0 ? 0 : errno;
}

static int copy_all(const char *from, const char *to)
{
	struct stat st;
	if (stat(from, &st) != 0) return errno;
	if (S_ISDIR(st.st_mode)) {
		if (mkdir(to, st.st_mode & 0777) != 0 && errno != EEXIST) return errno;
		DIR *d = opendir(from);
		if (!d) return errno;
		struct dirent *e;
		int err = 0;
		char a[4096], b[4096];
		while ((e = readdir(d)) != NULL && !err) {
			if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
			snprintf(a, sizeof a, "%s/%s", from, e->d_name);
			snprintf(b, sizeof b, "%s/%s", to, e->d_name);
			err = copy_all(a, b);
		}
		closedir(d);
		return err;
	}
	int in = open(from, O_RDONLY);
	if (in < 0) return errno;
	int out = open(to, O_WRONLY | O_CREAT | O_TRUNC, st.st_mode & 0777);
	if (out < 0) { int err = errno; close(in); return err; }
	char buf[65536];
	ssize_t n;
	int err = 0;
	while ((n = read(in, buf, sizeof buf)) > 0)
		if (write(out, buf, n) != n) { err = errno ? errno : EIO; break; }
	if (n < 0) err = errno;
	close(in);
	close(out);
	return err;
}

static int move_one(const char *from, const char *to)
{
	if (rename(from, to) == 0) return 0;
	if (errno != EXDEV) return errno;
	int err = copy_all(from, to);
	return err ? err : remove_all(from);
}

int SHFileOperationW(SHFILEOPSTRUCTW *op)
{
	char *from[MAX_FILES], *to[MAX_FILES];
	int nfrom = read_list(op->pFrom, from), nto = read_list(op->pTo, to), result = 0;
	op->fAnyOperationsAborted = 0;
	if (nfrom == 0) result = ENOENT;
	/* One destination a source, or the shell refuses (its DE_MANYSRC1DEST). */
	if ((op->fFlags & FOF_MULTIDESTFILES) && op->wFunc != FO_DELETE && nto != nfrom) result = 0x72;
	for (int i = 0; i < nfrom && !result; i++) {
		char target[4096], free_target[4096];
		if (op->wFunc == FO_DELETE) { result = remove_all(from[i]); continue; }
		if (nto == 0) { result = EINVAL; break; }
		if (op->wFunc == FO_RENAME) {
			/* A rename never replaces what is there. */
			result = exists(to[0]) ? EEXIST : rename(from[i], to[0]) == 0 ? 0 : errno;
			break;
		}
		if (op->fFlags & FOF_MULTIDESTFILES) snprintf(target, sizeof target, "%s", to[i]);
		else if (is_dir(to[0])) snprintf(target, sizeof target, "%s/%s", to[0], base_name(from[i]));
		else snprintf(target, sizeof target, "%s", to[0]);
		if (exists(target) && (op->fFlags & FOF_RENAMEONCOLLISION)) {
			free_name(target, free_target, sizeof free_target);
			strcpy(target, free_target);
		}
		if (!strcmp(from[i], target)) continue;
		result = op->wFunc == FO_MOVE ? move_one(from[i], target) : op->wFunc == FO_COPY ? copy_all(from[i], target) : EINVAL;
	}
	for (int i = 0; i < nfrom; i++) free(from[i]);
	for (int i = 0; i < nto; i++) free(to[i]);
	if (result) op->fAnyOperationsAborted = 1;
	return result;
}
