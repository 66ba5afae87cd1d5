/* Stand-in for kernel32.dll (global memory only), used by examples/ShellHost to hand a CF_HDROP
   block to AdMenuGy. Handles are small integers. */
#include <stdint.h>
#include <stdlib.h>

#define GMEM_ZEROINIT 0x40
#define MAX_BLOCKS 256

static void *blocks[MAX_BLOCKS];

uint32_t GlobalAlloc(uint32_t uFlags, uint32_t dwBytes)
{
	for (uint32_t i = 1; i < MAX_BLOCKS; i++) {
		if (blocks[i] == NULL) {
			blocks[i] = (uFlags & GMEM_ZEROINIT) ? calloc(1, dwBytes ? dwBytes : 1) : malloc(dwBytes ? dwBytes : 1);
			return blocks[i] ? i : 0;
		}
	}
	return 0;
}

void *GlobalLock(uint32_t hMem)
{
	return hMem < MAX_BLOCKS ? blocks[hMem] : NULL;
}

int32_t GlobalUnlock(uint32_t hMem)
{
	(void)hMem;
	return 0;
}

uint32_t GlobalFree(uint32_t hMem)
{
	if (hMem == 0 || hMem >= MAX_BLOCKS || blocks[hMem] == NULL)
		return hMem;
	free(blocks[hMem]);
	blocks[hMem] = NULL;
	return 0;
}
