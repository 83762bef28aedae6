/* Stands in for crypt32.dll's data protection (CryptProtectData / CryptUnprotectData, Windows DPAPI).
   NOT the Windows cipher: a plain reversible protection keyed per user, enough for the round trip the
   callers rely on. The key is made from this user's id and name plus the optional entropy; the data is
   XORed with a keystream from that key, behind a magic tag and a check value, so a blob made for
   another user or other entropy does not unprotect. The output is malloc'd; callers free it with
   kernel32's LocalFree, which this library exports too: Mono sends every "kernel32.dll" import to the
   process's global symbols (a dllmap in /etc/mono/config), where this library's LocalFree is. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef struct { uint32_t cbData; unsigned char* pbData; } DATA_BLOB;

static uint64_t fnv(uint64_t h, const void* data, size_t n)
{
    const unsigned char* p = data;
    while (n--) h = (h ^ *p++) * 1099511628211ull;
    return h;
}

static uint64_t user_key(const DATA_BLOB* entropy)
{
    uid_t uid = getuid();
    const char* user = getenv("USER");
    uint64_t h = fnv(14695981039346656037ull, &uid, sizeof uid);
    if (user) h = fnv(h, user, strlen(user));
    if (entropy && entropy->pbData) h = fnv(h, entropy->pbData, entropy->cbData);
    return h;
}

static void xor_stream(uint64_t state, unsigned char* data, size_t n)
{
    size_t i;
    for (i = 0; i < n; i++) {
        state ^= state << 13, state ^= state >> 7, state ^= state << 17;
        data[i] ^= (unsigned char)(state >> 24);
    }
}

/* Blob layout: "QBDP", 8-byte check (FNV of key and plain data), then the XORed data. */
int CryptProtectData(DATA_BLOB* in, const void* descr, DATA_BLOB* entropy, void* reserved, void* prompt, uint32_t flags, DATA_BLOB* out)
{
    uint64_t key = user_key(entropy), check = fnv(key, in->pbData, in->cbData);
    unsigned char* blob = malloc(12 + in->cbData);
    if (!blob) return 0;
    memcpy(blob, "QBDP", 4);
    memcpy(blob + 4, &check, 8);
    memcpy(blob + 12, in->pbData, in->cbData);
    xor_stream(key | 1, blob + 12, in->cbData);
    out->cbData = 12 + in->cbData;
    out->pbData = blob;
    return 1;
}

int CryptUnprotectData(DATA_BLOB* in, void* descr, DATA_BLOB* entropy, void* reserved, void* prompt, uint32_t flags, DATA_BLOB* out)
{
    uint64_t key = user_key(entropy), check;
    unsigned char* plain;
    uint32_t n;
    if (in->cbData < 12 || memcmp(in->pbData, "QBDP", 4) != 0) return 0;
    n = in->cbData - 12;
    plain = malloc(n ? n : 1);
    if (!plain) return 0;
    memcpy(plain, in->pbData + 12, n);
    xor_stream(key | 1, plain, n);
    memcpy(&check, in->pbData + 4, 8);
    if (check != fnv(key, plain, n)) { free(plain); return 0; }
    out->cbData = n;
    out->pbData = plain;
    return 1;
}

void* LocalFree(void* hMem)
{
    free(hMem);
    return NULL;
}
