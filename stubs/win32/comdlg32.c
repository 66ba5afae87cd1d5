/* Stand-in for comdlg32.dll: GetOpenFileName and GetSaveFileName show a real file chooser
   (zenity). With a hook and a template the dialog has the encoding combo: the hook fills it on
   WM_INITDIALOG, the user picks one of its strings, and the hook reads it on WM_COMMAND. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <stdio.h>
#include <sys/wait.h>

#define OFN_OVERWRITEPROMPT 0x2
#define OFN_ENABLEHOOK 0x20
#define OFN_ENABLETEMPLATE 0x40
#define WM_INITDIALOG 0x110
#define WM_COMMAND 0x111
#define DIALOG_HANDLE 0x7E000001u

typedef uint32_t (*HOOKPROC)(uint32_t, uint32_t, int32_t, int32_t);

typedef struct {
	uint32_t lStructSize, hwndOwner;
	int32_t hInstance;
	const char *lpstrFilter;
	void *lpstrCustomFilter;
	uint32_t nMaxCustFilter, nFilterIndex;
	uint16_t *lpstrFile;
	uint32_t nMaxFile;
	void *lpstrFileTitle;
	uint32_t nMaxFileTitle;
	const char *lpstrInitialDir;
	const char *lpstrTitle;
	uint32_t Flags;
	uint16_t nFileOffset, nFileExtension;
	const char *lpstrDefExt;
	int32_t lCustData;
	HOOKPROC lpfnHook;
	uint32_t lpTemplateName;
	void *pvReserved;
	uint32_t dwReserved, FlagsEx;
} OPENFILENAME;

void StubComboReset(uint32_t hDlg);
int StubComboCount(void);
const char *StubComboItem(int i);
int StubComboGetSel(void);
void StubComboSetSel(int i);

/* Runs argv, returns its first output line (without the newline) in out; 0 when it fails. */
static int run(char *const argv[], char *out, size_t size)
{
	int fd[2];
	if (pipe(fd) != 0)
		return 0;
	pid_t pid = fork();
	if (pid == 0) {
		/* No session bus here: GTK keeps its settings in memory. */
		setenv("GSETTINGS_BACKEND", "memory", 0);
		dup2(fd[1], 1);
		close(fd[0]);
		close(fd[1]);
		execvp(argv[0], argv);
		_exit(127);
	}
	close(fd[1]);
	size_t len = 0;
	ssize_t n;
	while (len + 1 < size && (n = read(fd[0], out + len, size - 1 - len)) > 0)
		len += (size_t)n;
	close(fd[0]);
	out[len] = 0;
	char *nl = strchr(out, '\n');
	if (nl)
		*nl = 0;
	int status = 0;
	if (pid < 0 || waitpid(pid, &status, 0) < 0)
		return 0;
	return WIFEXITED(status) && WEXITSTATUS(status) == 0 && out[0] != 0;
}

static void utf16_to_utf8(const uint16_t *s, char *out, size_t size)
{
	size_t len = 0;
	for (; *s && len + 4 < size; s++) {
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
		if (c < 0x80) out[len++] = (char)c;
		else if (c < 0x800) { out[len++] = (char)(0xC0 | (c >> 6)); out[len++] = (char)(0x80 | (c & 0x3F)); }
		else if (c < 0x10000) { out[len++] = (char)(0xE0 | (c >> 12)); out[len++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[len++] = (char)(0x80 | (c & 0x3F)); }
		else { out[len++] = (char)(0xF0 | (c >> 18)); out[len++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[len++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[len++] = (char)(0x80 | (c & 0x3F)); }
	}
	out[len] = 0;
}

/* Writes UTF-8 s into the UTF-16 buffer out of max characters (NUL included). */
static void utf8_to_utf16(const char *s, uint16_t *out, uint32_t max)
{
	const unsigned char *p = (const unsigned char *)s;
	uint32_t len = 0;
	while (*p && len + 2 < max) {
		uint32_t c;
		if (*p < 0x80) c = *p++;
		else if (*p < 0xE0) { c = (*p++ & 0x1F) << 6; c |= *p++ & 0x3F; }
		else if (*p < 0xF0) { c = (*p++ & 0x0F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
		else { c = (*p++ & 0x07) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
		if (c >= 0x10000) {
			c -= 0x10000;
			out[len++] = (uint16_t)(0xD800 + (c >> 10));
			out[len++] = (uint16_t)(0xDC00 + (c & 0x3FF));
		} else {
			out[len++] = (uint16_t)c;
		}
	}
	out[len] = 0;
}

static int32_t file_dialog(OPENFILENAME *ofn, int save)
{
	char start[4096], path[4096], choice[1024];
	int hooked = (ofn->Flags & OFN_ENABLEHOOK) && (ofn->Flags & OFN_ENABLETEMPLATE) && ofn->lpfnHook;
	if (hooked) {
		StubComboReset(DIALOG_HANDLE);
		ofn->lpfnHook(DIALOG_HANDLE, WM_INITDIALOG, 0, 0);
	}

	utf16_to_utf8(ofn->lpstrFile, start, sizeof start);
	char filename[4200];
	snprintf(filename, sizeof filename, "--filename=%s", start);
	char title[1100];
	snprintf(title, sizeof title, "--title=%s", ofn->lpstrTitle ? ofn->lpstrTitle : (save ? "名前を付けて保存" : "開く"));
	char *argv[] = { "zenity", "--file-selection", filename, title, save ? "--save" : NULL, "--confirm-overwrite", NULL };
	if (!run(argv, path, sizeof path))
		return 0;

	if (hooked && StubComboCount() > 0) {
		/* The user picks one of the combo's strings, the current one first. */
		int count = StubComboCount(), current = StubComboGetSel() < 0 ? 0 : StubComboGetSel();
		char *list[80];
		int n = 0;
		list[n++] = "zenity"; list[n++] = "--list"; list[n++] = "--title=文字コード";
		list[n++] = "--column=文字コード"; list[n++] = "--hide-header";
		list[n++] = (char *)StubComboItem(current);
		for (int i = 0; i < count && n < 78; i++)
			if (i != current)
				list[n++] = (char *)StubComboItem(i);
		list[n] = NULL;
		if (!run(list, choice, sizeof choice))
			return 0;
		for (int i = 0; i < count; i++)
			if (strcmp(StubComboItem(i), choice) == 0)
				StubComboSetSel(i);
		ofn->lpfnHook(DIALOG_HANDLE, WM_COMMAND, 0, 0);
	}
	utf8_to_utf16(path, ofn->lpstrFile, ofn->nMaxFile);
	if (ofn->nFilterIndex == 0)
		ofn->nFilterIndex = 1;
	return 1;
}

int32_t GetOpenFileName(OPENFILENAME *ofn)
{
	return file_dialog(ofn, 0);
}

int32_t GetSaveFileName(OPENFILENAME *ofn)
{
	return file_dialog(ofn, 1);
}
