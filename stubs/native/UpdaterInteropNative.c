/* Stand-in for the native code that UpdaterInterop.dll imports on Windows (MFC, ATL's CString,
   the C runtime's operator new and delete, KERNEL32's EncodePointer and DecodePointer):
   only the functions that Module1 calls. Built with gcc into libUpdaterInteropNative.so. */
#include <stdint.h>
#include <stdlib.h>

/* ATL's CSimpleStringT: one pointer to the string's characters. */
typedef struct { void *m_pszData; } CSimpleStringT;

/* CSimpleStringT::GetString */
void *GetString(CSimpleStringT *p) { return p->m_pszData; }

void *new(unsigned long size) { return malloc(size); }

void delete(void *p) { free(p); }

/* MFC's RawDllMain: attach and detach succeed. */
int RawDllMain(void *instance, unsigned int reason, void *reserved) { return 1; }

static const uintptr_t pointer_cookie = (uintptr_t)0x5A5A5A5A5A5A5A5AULL;

void *EncodePointer(void *p) { return (void *)((uintptr_t)p ^ pointer_cookie); }

void *DecodePointer(void *p) { return (void *)((uintptr_t)p ^ pointer_cookie); }
