/* Stand-in for Windows' Audio Compression Manager (msacm32.dll), for the calls NAudio 1.10.0 makes:
 * Mp3FileReader's AcmMp3FrameDecompressor (MP3 -> 16-bit PCM, decoded by libmpg123 in feed mode) and
 * WaveFormatConversionStream (PCM -> PCM: linear resampling, channel mix, 8/16 bits). Mono loads it
 * through NAudio.dll.config (dllmap msacm32.dll -> libmsacm32.so). Structs as NAudio marshals them. */
#include <stdint.h>
#include <stdlib.h>
#include <mpg123.h>

#pragma pack(push, 2)
typedef struct { uint16_t tag, ch; uint32_t rate, avg; uint16_t align, bits, cb; } WFX; /* WAVEFORMATEX */
#pragma pack(pop)
typedef struct { /* ACMSTREAMHEADER (NAudio passes 128 bytes; the rest is reserved) */
    uint32_t cb, status; intptr_t user; uint8_t *src; uint32_t srcLen, srcUsed; intptr_t srcUser;
    uint8_t *dst; uint32_t dstLen, dstUsed; intptr_t dstUser;
} HDR;
typedef struct { WFX s, d; mpg123_handle *mh; int64_t pos; int prev[8]; } STREAM;

#define PCM(f) ((f)->tag == 1 && ((f)->bits == 8 || (f)->bits == 16) && (f)->ch && (f)->ch <= 8 && (f)->rate)

/* The PCM format an MP3 (or PCM) source decodes to: its rate and channels, 16 bits, unless prescribed. */
int acmFormatSuggest(void *drv, const WFX *s, WFX *d, uint32_t size, uint32_t flags)
{
    if (size < 18 || ((flags & 0x10000) && d->tag != 1)) return 512;
    if (!(flags & 0x20000)) d->ch = s->ch;
    if (!(flags & 0x40000)) d->rate = s->rate;
    if (!(flags & 0x80000)) d->bits = 16;
    d->tag = 1; d->align = d->ch * d->bits / 8; d->avg = d->rate * d->align; d->cb = 0;
    return 0;
}

/* MP3 (tag 0x55) to 16-bit PCM of its own rate and channels, or PCM to PCM; else ACMERR_NOTPOSSIBLE. */
int acmStreamOpen(STREAM **out, void *drv, const WFX *s, const WFX *d, void *filter, intptr_t cb, intptr_t inst, uint32_t flags)
{
    int mp3 = s->tag == 0x55;
    if (!PCM(d) || !s->align || (mp3 ? d->bits != 16 || d->ch != s->ch || d->rate != s->rate || s->ch > 2 : !PCM(s))) return 512;
    if (flags & 1) return 0; /* ACM_STREAMOPENF_QUERY */
    STREAM *st = calloc(1, sizeof *st);
    st->s = *s; st->d = *d;
    if (mp3) {
        mpg123_init();
        st->mh = mpg123_new(NULL, NULL);
        /* whole frames come one at a time: no read-ahead; no gapless trimming, as the ACM codec */
        mpg123_param(st->mh, MPG123_FLAGS, MPG123_QUIET | MPG123_NO_READAHEAD, 0);
        mpg123_format_none(st->mh);
        mpg123_format(st->mh, s->rate, s->ch, MPG123_ENC_SIGNED_16);
        mpg123_open_feed(st->mh);
    }
    *out = st;
    return 0;
}

/* Bytes of output for a source size (flags 0), or of source for an output size (flags 1). */
int acmStreamSize(STREAM *st, uint32_t in, uint32_t *out, uint32_t flags)
{
    const WFX *f = flags ? &st->d : &st->s, *t = flags ? &st->s : &st->d;
    uint64_t n = (uint64_t)in / f->align * t->rate / f->rate + (flags ? 0 : 2);
    if (st->mh) n = flags ? (uint64_t)in / f->align * t->avg / f->rate : in * (uint64_t)f->rate / 1000 + 2304;
    *out = (uint32_t)(n * t->align);
    return 0;
}

int acmStreamPrepareHeader(STREAM *st, HDR *h, uint32_t flags) { h->status |= 0x20000; return 0; }
int acmStreamUnprepareHeader(STREAM *st, HDR *h, uint32_t flags) { h->status &= ~0x20000u; return 0; }

/* Frame j of the source as 16-bit for output channel c: frame 0 is the last one of the call before. */
static int get(STREAM *st, const uint8_t *in, int64_t j, int c)
{
    int k, v = 0, n = st->d.ch == 1 ? st->s.ch : 1;
    if (j == 0) return st->prev[c];
    for (k = 0; k < n; k++) {
        const uint8_t *p = in + (j - 1) * st->s.align + (n > 1 ? k : c % st->s.ch) * st->s.bits / 8;
        v += st->s.bits == 8 ? (p[0] - 128) * 256 : (int16_t)(p[0] | p[1] << 8);
    }
    return v / n;
}

/* Converts the whole source buffer; ACM_STREAMCONVERTF_START (0x10) starts a new stream. */
int acmStreamConvert(STREAM *st, HDR *h, uint32_t flags)
{
    const WFX *s = &st->s, *d = &st->d;
    h->dstUsed = 0;
    h->srcUsed = h->srcLen - h->srcLen % s->align;
    if (st->mh) {
        size_t done;
        int r;
        if (flags & 0x10) mpg123_open_feed(st->mh);
        mpg123_feed(st->mh, h->src, h->srcLen);
        do {
            r = mpg123_read(st->mh, h->dst + h->dstUsed, h->dstLen - h->dstUsed, &done);
            h->dstUsed += done;
        } while ((r == MPG123_OK || r == MPG123_NEW_FORMAT) && h->dstUsed < h->dstLen);
    } else {
        int64_t n = h->srcUsed / s->align;
        int c, v;
        if (flags & 0x10) st->pos = d->rate; /* the first output frame is source frame 1 */
        for (; st->pos <= n * d->rate && h->dstUsed + d->align <= h->dstLen; st->pos += s->rate)
            for (c = 0; c < d->ch; c++) {
                int64_t i = st->pos / d->rate, f = st->pos % d->rate, a = get(st, h->src, i, c);
                uint8_t *p = h->dst + h->dstUsed;
                v = (int)(a + (f ? get(st, h->src, i + 1, c) - a : 0) * f / d->rate);
                if (d->bits == 8) p[0] = (uint8_t)((v >> 8) + 128);
                else p[0] = (uint8_t)v, p[1] = (uint8_t)(v >> 8);
                h->dstUsed += d->bits / 8;
            }
        if (n) for (c = 0; c < d->ch; c++) st->prev[c] = get(st, h->src, n, c);
        st->pos = st->pos < n * d->rate ? 0 : st->pos - n * d->rate;
    }
    h->status |= 0x10000; /* ACMSTREAMHEADER_STATUSF_DONE */
    return 0;
}

int acmStreamClose(STREAM *st, uint32_t flags)
{
    if (st->mh) mpg123_delete(st->mh);
    free(st);
    return 0;
}
