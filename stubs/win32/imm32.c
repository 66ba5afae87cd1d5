/* Stand-in for imm32.dll: there is no input method on this host, so there is no input context
   (ImmGetContext gives 0) and every other call refuses. */
#include <stdint.h>

int32_t ImmGetContext(uint64_t hWnd) { (void)hWnd; return 0; }
int32_t ImmReleaseContext(uint64_t hWnd, int32_t hImc) { (void)hWnd; (void)hImc; return 0; }
int32_t ImmSetCompositionFont(int32_t hImc, void *lf) { (void)hImc; (void)lf; return 0; }
int32_t ImmGetCompositionWindow(int32_t hImc, void *cf) { (void)hImc; (void)cf; return 0; }
int32_t ImmSetCompositionWindow(int32_t hImc, void *cf) { (void)hImc; (void)cf; return 0; }
int32_t ImmConfigureIME(uint32_t hKl, uint64_t hWnd, uint32_t dwMode, void *lpData)
{
	(void)hKl; (void)hWnd; (void)dwMode; (void)lpData;
	return 0;
}
