/* Stand-in for the native video library "robot_video" that the app's Video/ scripts DllImport
 * (VideoPlayer_* and VideoTexture_*). It keeps a player's state: the loaded file, whether it is
 * playing or looping, the duration and the current time, which each VideoPlayer_Update advances by
 * one frame (1/30 s) while playing. The duration and the frame size are read from the movie file's
 * own header (the QuickTime/MP4 'mvhd' and 'tkhd' atoms). Every update hands the registered texture
 * callbacks the player's frame texture, and play/stop/end call the playing-state callbacks, on the
 * caller's thread. It decodes and draws nothing. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_CALLBACKS 8
#define FRAME_STEP (1.0f / 30.0f)

typedef void (*texture_cb)(void *player, void *texture, void *user);
typedef void (*state_cb)(void *player, int is_playing, void *user);

struct frame { unsigned width, height; };   /* its address is the native texture's name */

struct player {
    char file[1024];
    float duration, current;
    int playing, looping;
    struct frame frame;
    texture_cb tex_cb[MAX_CALLBACKS]; void *tex_user[MAX_CALLBACKS]; int tex_n;
    state_cb state_cb[MAX_CALLBACKS]; void *state_user[MAX_CALLBACKS]; int state_n;
};

struct texture { struct frame *frame; };

static unsigned long be(const unsigned char *p, int n) {
    unsigned long v = 0;
    int i;
    for (i = 0; i < n; i++) v = (v << 8) | p[i];
    return v;
}

/* Walks the atoms in [p, end): the movie header gives the duration, a track header the size. */
static void read_atoms(struct player *pl, const unsigned char *p, const unsigned char *end) {
    while (end - p >= 8) {
        unsigned long size = be(p, 4);
        const unsigned char *body = p + 8, *next;
        if (size == 1 && end - p >= 16 && !be(p + 8, 4)) { size = be(p + 12, 4); body = p + 16; }   /* 64-bit size */
        else if (size == 0) size = (unsigned long)(end - p);                                       /* to the end */
        if (size < 8 || size > (unsigned long)(end - p)) return;
        next = p + size;
        if (!memcmp(p + 4, "moov", 4) || !memcmp(p + 4, "trak", 4)) {
            read_atoms(pl, body, next);
        } else if (!memcmp(p + 4, "mvhd", 4) && next - body >= 32) {
            int v1 = body[0] == 1;
            unsigned long scale = be(body + (v1 ? 20 : 12), 4);
            unsigned long length = v1 ? be(body + 28, 4) : be(body + 16, 4);   /* low word of v1's 64 bits */
            if (scale) pl->duration = (float)length / (float)scale;
        } else if (!memcmp(p + 4, "tkhd", 4) && next - body >= 84) {
            const unsigned char *wh = body + (body[0] == 1 ? 88 : 76);
            if (wh + 8 <= next && be(wh, 4) >> 16) {
                pl->frame.width = (unsigned)(be(wh, 4) >> 16);
                pl->frame.height = (unsigned)(be(wh + 4, 4) >> 16);
            }
        }
        p = next;
    }
}

static void send_state(struct player *pl, int playing) {
    int i;
    for (i = 0; i < pl->state_n; i++) pl->state_cb[i](pl, playing, pl->state_user[i]);
}

/* A file that cannot be read gives no player (NULL); every call below accepts NULL. */
void *VideoPlayer_Make(const char *file_name) {
    FILE *f;
    long length;
    unsigned char *data;
    struct player *pl;
    if (!file_name || !(f = fopen(file_name, "rb"))) return NULL;
    fseek(f, 0, SEEK_END);
    length = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(length > 0 ? (size_t)length : 1);
    pl = calloc(1, sizeof *pl);
    if (!data || !pl || (length > 0 && fread(data, 1, (size_t)length, f) != (size_t)length)) {
        fclose(f); free(data); free(pl);
        return NULL;
    }
    fclose(f);
    snprintf(pl->file, sizeof pl->file, "%s", file_name);
    pl->frame.width = 16;
    pl->frame.height = 16;
    read_atoms(pl, data, data + length);
    free(data);
    return pl;
}

void VideoPlayer_Free(void *p) { free(p); }

void VideoPlayer_Play(void *p) {
    struct player *pl = p;
    if (!pl || pl->playing) return;
    if (pl->current >= pl->duration) pl->current = 0;
    pl->playing = 1;
    send_state(pl, 1);
}

void VideoPlayer_Stop(void *p) {
    struct player *pl = p;
    if (!pl || !pl->playing) return;
    pl->playing = 0;
    pl->current = 0;
    send_state(pl, 0);
}

/* One frame: the time moves on, the frame goes to the texture callbacks, and past the end the
 * player starts again (looping) or stops. */
void VideoPlayer_Update(void *p) {
    struct player *pl = p;
    int i;
    if (!pl || !pl->playing) return;
    pl->current += FRAME_STEP;
    for (i = 0; i < pl->tex_n; i++) pl->tex_cb[i](pl, &pl->frame, pl->tex_user[i]);
    if (pl->current < pl->duration) return;
    if (pl->looping && pl->duration > 0) {
        while (pl->current >= pl->duration) pl->current -= pl->duration;
    } else {
        pl->current = pl->duration;
        pl->playing = 0;
        send_state(pl, 0);
    }
}

float VideoPlayer_GetDuration(void *p) { return p ? ((struct player *)p)->duration : 0; }
float VideoPlayer_GetCurrentTime(void *p) { return p ? ((struct player *)p)->current : 0; }
unsigned char VideoPlayer_IsPlaying(void *p) { return p && ((struct player *)p)->playing; }
void VideoPlayer_SetLooping(void *p, int looping) { if (p) ((struct player *)p)->looping = looping != 0; }

void VideoPlayer_AddTextureUpdatedCallback(void *p, texture_cb cb, void *user) {
    struct player *pl = p;
    if (!pl || !cb || pl->tex_n == MAX_CALLBACKS) return;
    pl->tex_cb[pl->tex_n] = cb;
    pl->tex_user[pl->tex_n++] = user;
}

void VideoPlayer_RemoveTextureUpdatedCallback(void *p, texture_cb cb, void *user) {
    struct player *pl = p;
    int i;
    if (!pl) return;
    for (i = 0; i < pl->tex_n; i++) {
        if (pl->tex_cb[i] == cb && pl->tex_user[i] == user) {
            pl->tex_cb[i] = pl->tex_cb[--pl->tex_n];
            pl->tex_user[i] = pl->tex_user[pl->tex_n];
            return;
        }
    }
}

void VideoPlayer_AddPlayingStateChangedCallback(void *p, state_cb cb, void *user) {
    struct player *pl = p;
    if (!pl || !cb || pl->state_n == MAX_CALLBACKS) return;
    pl->state_cb[pl->state_n] = cb;
    pl->state_user[pl->state_n++] = user;
}

void VideoPlayer_RemovePlayingStateChangedCallback(void *p, state_cb cb, void *user) {
    struct player *pl = p;
    int i;
    if (!pl) return;
    for (i = 0; i < pl->state_n; i++) {
        if (pl->state_cb[i] == cb && pl->state_user[i] == user) {
            pl->state_cb[i] = pl->state_cb[--pl->state_n];
            pl->state_user[i] = pl->state_user[pl->state_n];
            return;
        }
    }
}

/* A texture handle wraps the frame a texture callback handed out. */
void *VideoTexture_Create(void *reference) {
    struct texture *t;
    if (!reference || !(t = malloc(sizeof *t))) return NULL;
    t->frame = reference;
    return t;
}

void VideoTexture_Free(void *t) { free(t); }
void *VideoTexture_GetTarget(void *t) { return t ? (void *)(size_t)0x0DE1 : NULL; }   /* a 2D texture */
void *VideoTexture_GetName(void *t) { return t ? ((struct texture *)t)->frame : NULL; }
unsigned VideoTexture_GetWidth(void *t) { return t ? ((struct texture *)t)->frame->width : 0; }
unsigned VideoTexture_GetHeight(void *t) { return t ? ((struct texture *)t)->frame->height : 0; }
