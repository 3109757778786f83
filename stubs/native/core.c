/*
 * core.c - a stand-in for the toy SDK's native "core" library.
 * It simulates a Bluetooth wrist band (toy type 2) and an LMQ car (toy type 3)
 * for tests and the host program. It draws nothing and uses no Bluetooth.
 *
 * Build: cc -shared -fPIC -O2 -o libcore.so core.c -lpthread   (libc + pthread only)
 *
 * Messages ("sistrs") look like T:name(k=v;k=v;) in UTF-8. Every callback comes
 * from one worker thread that runs a list of timed events; the mutex is never
 * held while the callback runs, so C# may call back into SCB_sendSistr from it.
 * Once SCB_unregisterReceivedSistrCallback returns, no callback is running or comes.
 * Answers come from the simulated toy's stored state, never canned.
 *
 * Delays: connect and disconnect state changes at +10 and +20 ms; query replies
 * and async events at +0 ms (queued, in order); a running scan re-announces
 * every 100 ms; firmware and audio progress steps every 10 ms; sensor samples
 * every `interval` ms (at least 10; the first one after one interval).
 *
 * SIM_set / SIM_get keys: the band's stored state, shared by every band toy.
 * Values use the wire spellings. Keys marked -> emit that async event when the
 * value changes ("event" emits every time) to each connected band handle that
 * enabled it.
 *   weap            current weapon (getcurweap weap=)                 saber
 *   enabledweapm    enabled weapon mask (getenabledweapm mask=)       blaster,saber,...
 *   playunlockm     unlocked play modes (getplayunlockm mask=)        droidcontrol,...
 *   vol             audio volume 0..255 (getaudiovol vol=)            128
 *   battstate       charging|charged|notcharging|ok|low|crit          -> battstatechange
 *   usbstate        dis|con (getusbstate state=)
 *   volts           battery voltage (getbattvolt volts=)              3.90
 *   addr            MAC address (getmacaddr addr=); empty = derived from the toy id
 *   vers            main app firmware version (fwgetversmainapp vers=) 1.0.0
 *   mode            system mode, lower case (setplaymode mode=)       -> systemmodechanged
 *   item            menu item combattraining|droidcontrol|forceawareness|sleep -> menuitemchg
 *   peer            disconnected|disconnecting|scanning|connecting|connected|reconnecting
 *                                                                     -> peerconnectionevent
 *   event           force awareness event lockeditem|grabbeditem      -> forceawareevent
 *   common uncommon rare epic legendary   holocron counts (getholocounts)
 *   dist            angle to the holocron (getangletoholo dist=); findholonow sets it from x
 *   holocat namevals   last findholonow category / setholocatrarity list
 *   locked lang rev complete   audio pack (auinfodone); an upload sets them, lang as the
 *                   language's name (English, French, Japanese, ...)
 *   speed aimmode rgb haptic sec   last setmaxspeed/setaimmode/setled/playhapticpat/playaudiofile
 *   headlights taillights idle drift flipdrive steer drivespeed   LMQ car state
 *   scanning        read-only (SIM_get): 1 while a scan runs
 */
#define _POSIX_C_SOURCE 200809L
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef void (*sistr_cb)(void *object, const char *sistr);

#define MAX_TOYS 32
#define MAX_HANDLES 64
#define MAX_ARGS 32
#define VAL_LEN 160
#define MSG_LEN 1024
#define N(a) (sizeof(a) / sizeof((a)[0]))
#define PI 3.14159265358979323846

/* ---------- state ---------- */

struct toy { int token, type, rssi, next_result; char name[64]; };

struct handle {
    int used, id, type, connected;
    int token;              /* bound toy while connecting/connected, else 0 */
    unsigned gen;           /* bumped when a connection attempt is cancelled */
    unsigned flags;         /* enable* notification bits */
    unsigned smask, sgen;   /* sensor stream: requested keys and its generation */
    int interval, count, sent;
};

enum { F_GESTURE = 1, F_PEER = 2, F_SYSMODE = 4, F_MENU = 8, F_BUTTON = 16, F_FORCEAWARE = 32, F_BATT = 64 };

static const struct { const char *cmd; unsigned flag; } enable_cmds[] = {
    { "enablegestureeventnotification", F_GESTURE }, { "enablepeerconnectioneventnotification", F_PEER },
    { "enableplaymodeupdatenotification", F_SYSMODE }, { "enablemenuchangenotify", F_MENU },
    { "enablebtnevtnotify", F_BUTTON }, { "enableforceaware", F_FORCEAWARE }, { "enablebattstatenotify", F_BATT },
};

/* Setters whose names ResponseFactory.cs maps: they get r:<name>(res=ok;). */
static const char *mapped_setters[] = {
    "setplaymode", "sensor", "enableplaymodeupdatenotification", "enablegestureeventnotification",
    "enablepeerconnectioneventnotification", "raw", "decholocount", "clrholocount", "findholonow",
    "enableforceaware", "setholocatrarity", "setaudiovol", "enablebattstatenotify", "setplayunlockm",
    "enablemenuchangenotify", "enablebtnevtnotify", "fwconfigwrite", "setenabledweapm",
};

/* Queries answered with r:<cmd>(<reply>); {key} is replaced by the stored value. */
static const struct { const char *cmd, *reply; } queries[] = {
    { "getcurweap", "weap={weap};" }, { "getenabledweapm", "mask={enabledweapm};" },
    { "getplayunlockm", "mask={playunlockm};" }, { "getaudiovol", "vol={vol};" },
    { "getbattstate", "state={battstate};" }, { "getusbstate", "state={usbstate};" },
    { "getbattvolt", "volts={volts};" }, { "getbatt", "state={battstate};volts={volts};usb={usbstate};" },
    { "getangletoholo", "dist={dist};" }, { "getmacaddr", "addr={addr};" },
    { "getpeerconnectionstate", "state={peer};addr={addr};" },
    { "getholocounts", "common={common};uncommon={uncommon};rare={rare};epic={epic};legendary={legendary};" },
    /* getmaxspeed is not in ResponseFactory's table (the SDK would log an error), so it gets no reply */
};

/* Setters that copy an argument into the stored state. */
static const struct { const char *cmd, *arg, *key; } setters[] = {
    { "setcurweap", "weap", "weap" }, { "setenabledweapm", "mask", "enabledweapm" },
    { "setenabledweapm", "weap", "weap" }, { "setplayunlockm", "mask", "playunlockm" },
    { "setaudiovol", "vol", "vol" }, { "setmaxspeed", "speed", "speed" }, { "setaimmode", "mode", "aimmode" },
    { "setled", "rgb", "rgb" }, { "playhapticpat", "pat", "haptic" }, { "playaudiofile", "sec", "sec" },
    { "setholocatrarity", "namevals", "namevals" }, { "findholonow", "cat", "holocat" },
    { "headlights", "enable", "headlights" }, { "taillights", "enable", "taillights" },
    { "drift", "enable", "drift" }, { "flipdrive", "enable", "flipdrive" }, { "enableidle", "enabled", "idle" },
    { "setackermannsteeringparameters", "angle", "steer" }, { "setackermannsteeringparameters", "speed", "drivespeed" },
    { "absyawsteer", "angle", "steer" }, { "absyawsteer", "speed", "drivespeed" },
};

struct kv { const char *key, *def; unsigned flag; char val[VAL_LEN]; };
static struct kv kvs[] = {
    { "weap", "saber", 0, "" }, { "enabledweapm", "blaster,saber,rensaber,baton,raysstaff,xwing", 0, "" },
    { "playunlockm", "droidcontrol,combattraining,forceawareness", 0, "" }, { "vol", "128", 0, "" },
    { "battstate", "ok", F_BATT, "" }, { "usbstate", "dis", 0, "" }, { "volts", "3.90", 0, "" },
    { "addr", "", 0, "" }, { "vers", "1.0.0", 0, "" }, { "mode", "idle", F_SYSMODE, "" },
    { "item", "combattraining", F_MENU, "" }, { "peer", "disconnected", F_PEER, "" }, { "event", "", F_FORCEAWARE, "" },
    { "common", "3", 0, "" }, { "uncommon", "2", 0, "" }, { "rare", "1", 0, "" }, { "epic", "0", 0, "" },
    { "legendary", "0", 0, "" }, { "dist", "0", 0, "" }, { "holocat", "", 0, "" }, { "namevals", "", 0, "" },
    { "locked", "0", 0, "" }, { "lang", "English", 0, "" }, { "rev", "10", 0, "" }, { "complete", "1", 0, "" },
    { "speed", "255", 0, "" }, { "aimmode", "normal", 0, "" }, { "rgb", "off", 0, "" }, { "haptic", "", 0, "" },
    { "sec", "", 0, "" }, { "headlights", "0", 0, "" }, { "taillights", "0", 0, "" }, { "idle", "False", 0, "" },
    { "drift", "0", 0, "" }, { "flipdrive", "0", 0, "" }, { "steer", "0", 0, "" }, { "drivespeed", "0", 0, "" },
};

/* Timed events. */
enum { EV_MSG, EV_CONN, EV_DISC, EV_SCAN, EV_SCANEND, EV_SENSOR };
struct ev {
    struct ev *next;
    long long due;
    int kind, obj, a;       /* obj: handle id (0 = NULL object); a: toy state for EV_CONN/EV_DISC */
    unsigned gen;           /* must still match for EV_CONN, EV_SCAN*, EV_SENSOR */
    char *text, *set;       /* EV_MSG: message, and "k=v;k=v" stored into the state at delivery */
};

struct rec { struct rec *next; char *name, *last; int count; };   /* received-message log */

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static sistr_cb g_cb;
static int in_cb;                   /* callbacks running now */
static __thread int on_cb;          /* 1 while this thread runs one */
static int worker_running;
static unsigned worker_gen, epoch;  /* epoch changes when pending events are cancelled */
static struct ev *evq;
static struct rec *log_head;

static struct toy toys[MAX_TOYS];
static struct handle hs[MAX_HANDLES];
static int ntoys, next_token, next_handle, next_auid;
static int bt_on = 1, scanning, fw_fail, au_fail, au_fail_code;
static unsigned scan_gen;
static int filter_kind, filter_threshold;   /* kind: 0 any, 1 prefix, 2 proximity */
static char filter_prefixes[256];

/* ---------- small helpers ---------- */

static void kv_defaults(void);

static void init_once(void) {
    pthread_condattr_t a;
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(&cv, &a);
    pthread_condattr_destroy(&a);
    kv_defaults();
}

static void lock(void) { pthread_once(&once, init_once); pthread_mutex_lock(&mu); }
static void unlock(void) { pthread_mutex_unlock(&mu); }

static long long now_ms(void) {
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static char *dupstr(const char *s) {
    size_t n = strlen(s) + 1;
    char *p = malloc(n);
    if (p) memcpy(p, s, n);
    return p;
}

static int bad_char(char c) { return c == ';' || c == '=' || c == '(' || c == ')'; }

/* Copy s into d (size n), replacing characters that would break the wire grammar. */
static void clean(char *d, size_t n, const char *s) {
    size_t i = 0;
    for (; s && *s && i + 1 < n; s++) d[i++] = bad_char(*s) ? '_' : *s;
    d[i] = 0;
}

/* Locale-independent number parser: '.' or ',' as decimal mark, optional exponent. */
static double parse_num(const char *s) {
    double v = 0, scale = 1;
    int neg = 0, e = 0, eneg = 0;
    if (!s) return 0;
    while (*s == ' ') s++;
    if (*s == '-' || *s == '+') neg = (*s++ == '-');
    while (*s >= '0' && *s <= '9') v = v * 10 + (*s++ - '0');
    if (*s == '.' || *s == ',')
        for (s++; *s >= '0' && *s <= '9'; s++) { scale /= 10; v += (*s - '0') * scale; }
    if (*s == 'e' || *s == 'E') {
        s++;
        if (*s == '-' || *s == '+') eneg = (*s++ == '-');
        while (*s >= '0' && *s <= '9') e = e * 10 + (*s++ - '0');
        while (e-- > 0) v = eneg ? v / 10 : v * 10;
    }
    return neg ? -v : v;
}

/* Locale-independent "%.4f" (printf's %f follows LC_NUMERIC, which the host may change). */
static void ffmt(char *b, size_t n, double v) {
    long long q = (long long)(v * 10000.0 + (v < 0 ? -0.5 : 0.5));
    snprintf(b, n, "%s%lld.%04lld", q < 0 ? "-" : "", (q < 0 ? -q : q) / 10000, (q < 0 ? -q : q) % 10000);
}

/* sin/cos/sqrt without libm (the build line does not link -lm). */
static double msin(double x) {
    double x2, t, s;
    int i;
    x -= 2 * PI * (double)(long long)(x / (2 * PI));
    if (x > PI) x -= 2 * PI; else if (x < -PI) x += 2 * PI;
    if (x > PI / 2) x = PI - x; else if (x < -PI / 2) x = -PI - x;
    x2 = x * x; t = s = x;
    for (i = 1; i <= 7; i++) { t *= -x2 / ((2.0 * i) * (2.0 * i + 1)); s += t; }
    return s;
}
static double mcos(double x) { return msin(x + PI / 2); }
static double msqrt(double x) {
    double r = x > 1 ? x : 1;
    int i;
    for (i = 0; x > 0 && i < 40; i++) r = 0.5 * (r + x / r);
    return x > 0 ? r : 0;
}

/* ---------- stored state and lookups ---------- */

static struct kv *kv_find(const char *key) {
    size_t i;
    for (i = 0; key && i < N(kvs); i++) if (!strcmp(kvs[i].key, key)) return &kvs[i];
    return NULL;
}
static const char *kv(const char *key) { struct kv *k = kv_find(key); return k ? k->val : ""; }
static void kv_put(const char *key, const char *val) { struct kv *k = kv_find(key); if (k) clean(k->val, VAL_LEN, val); }
static void kv_defaults(void) { size_t i; for (i = 0; i < N(kvs); i++) clean(kvs[i].val, VAL_LEN, kvs[i].def); }

/* Apply "k=v;k=v" to the stored state. */
static void kv_apply(const char *set) {
    char buf[MSG_LEN], *p, *e, *eq;
    snprintf(buf, sizeof buf, "%s", set);
    for (p = buf; p && *p; p = e ? e + 1 : NULL) {
        if ((e = strchr(p, ';'))) *e = 0;
        if ((eq = strchr(p, '='))) { *eq = 0; kv_put(p, eq + 1); }
    }
}

static struct toy *toy_find(int token, const char *name) {
    int i;
    for (i = 0; i < ntoys; i++)
        if (name ? !strcmp(toys[i].name, name) : toys[i].token == token) return &toys[i];
    return NULL;
}
static struct handle *hget(int id) {
    int i;
    for (i = 0; id > 0 && i < MAX_HANDLES; i++) if (hs[i].used && hs[i].id == id) return &hs[i];
    return NULL;
}
/* A toy is busy (not advertising) while some handle is connecting or connected to it. */
static int toy_busy(int token, const struct handle *except) {
    int i;
    for (i = 0; i < MAX_HANDLES; i++) if (hs[i].used && &hs[i] != except && hs[i].token == token) return 1;
    return 0;
}
static int passes_filter(const struct toy *t) {
    char buf[256], *p, *e;
    if (filter_kind == 2) return t->rssi >= filter_threshold;
    if (filter_kind != 1) return 1;
    snprintf(buf, sizeof buf, "%s", filter_prefixes);
    for (p = buf; p; p = e ? e + 1 : NULL) {
        if ((e = strchr(p, ','))) *e = 0;
        if (*p && !strncmp(t->name, p, strlen(p))) return 1;
    }
    return 0;
}
static void toy_id(char *b, size_t n, int token) { snprintf(b, n, "C0-FF-EE-00-%02X-%02X", (token >> 8) & 255, token & 255); }

/* Expand "k={key};" templates from the stored state ({addr} falls back to the toy id). */
static void expand(char *out, size_t n, const char *t, int token) {
    size_t len = 0;
    char key[32], id[32];
    const char *v, *e;
    while (*t && len + 1 < n) {
        if (*t != '{' || !(e = strchr(t, '}'))) { out[len++] = *t++; continue; }
        snprintf(key, sizeof key, "%.*s", (int)(e - t - 1), t + 1);
        v = kv(key);
        if (!strcmp(key, "addr") && !*v) { toy_id(id, sizeof id, token); v = id; }
        len += (size_t)snprintf(out + len, n - len, "%s", v);
        if (len >= n) len = n - 1;
        t = e + 1;
    }
    out[len] = 0;
}

/* ---------- event queue (call with the lock held) ---------- */

static void *worker(void *arg);

static void ensure_worker(void) {
    pthread_t t;
    pthread_attr_t at;
    if (worker_running) return;
    worker_gen++;
    pthread_attr_init(&at);
    pthread_attr_setdetachstate(&at, PTHREAD_CREATE_DETACHED);
    if (pthread_create(&t, &at, worker, (void *)(uintptr_t)worker_gen) == 0) worker_running = 1;
    pthread_attr_destroy(&at);
}

/* Insert in due order; equal due times stay in the order they were queued. */
static void push(int kind, long long due, int obj, unsigned gen, int a, char *text, char *set) {
    struct ev *e = calloc(1, sizeof *e), **pp;
    if (!e) { free(text); free(set); return; }
    e->kind = kind; e->due = due; e->obj = obj; e->gen = gen; e->a = a; e->text = text; e->set = set;
    for (pp = &evq; *pp && (*pp)->due <= due; pp = &(*pp)->next) {}
    e->next = *pp, *pp = e;
    ensure_worker();
    pthread_cond_broadcast(&cv);
}

static void free_ev(struct ev *e) { free(e->text); free(e->set); free(e); }

static void clear_events(void) {
    while (evq) { struct ev *e = evq; evq = e->next; free_ev(e); }
    epoch++;
}

/* Queue a message `delay` ms from now on handle `obj` (0 = NULL object). */
__attribute__((format(printf, 4, 5)))
static void q_msg(long long delay, int obj, const char *set, const char *fmt, ...) {
    char buf[MSG_LEN];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(buf, sizeof buf, fmt, ap);
    va_end(ap);
    push(EV_MSG, now_ms() + delay, obj, 0, 0, dupstr(buf), set ? dupstr(set) : NULL);
}

/* Queue `text` on every connected handle of toy `type` that enabled `flag` (0 = always). */
static void emit(int type, unsigned flag, const char *text) {
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (hs[i].used && hs[i].connected && hs[i].type == type && (!flag || (hs[i].flags & flag)))
            q_msg(0, hs[i].id, NULL, "%s", text);
}

/* Store a value; keys with an async event emit it on change (force awareness events always). */
static void set_with_event(const char *key, const char *val) {
    struct kv *k = kv_find(key);
    char prev[VAL_LEN], buf[MSG_LEN];
    if (!k || !val) return;
    memcpy(prev, k->val, sizeof prev);
    clean(k->val, VAL_LEN, val);
    if (k->flag != F_FORCEAWARE && !strcmp(prev, k->val)) return;
    switch (k->flag) {
    case F_SYSMODE: snprintf(buf, sizeof buf, "a:systemmodechanged(new=%s;previous=%s;)", k->val, prev); break;
    case F_MENU: snprintf(buf, sizeof buf, "a:menuitemchg(item=%s;)", k->val); break;
    case F_BATT: snprintf(buf, sizeof buf, "a:battstatechange(state=%s;)", k->val); break;
    case F_PEER: snprintf(buf, sizeof buf, "a:peerconnectionevent(previous=%s;new=%s;)", prev, k->val); break;
    case F_FORCEAWARE: snprintf(buf, sizeof buf, "a:forceawareevent(event=%s;)", k->val); break;
    default: return;
    }
    emit(2, k->flag, buf);
}

/* ---------- sensor samples ---------- */

static const struct { const char *key; int n; } sensor_keys[] = {
    { "gestAccel", 3 }, { "gestGyro", 3 }, { "orientQuat", 4 }, { "basicIMU", 3 }, { "imuEuler", 3 },
    { "accel", 3 }, { "gyro", 3 }, { "accelMag", 1 }, { "rollYaw", 1 }, { "rollSpeed", 1 },
};

static double wrap_deg(double d, double lo) {
    d -= lo;
    d -= 360.0 * (double)(long long)(d / 360.0);
    return (d < 0 ? d + 360 : d) + lo;
}

/* The band turns slowly about its vertical axis (0.5 rad/s) with a small roll/pitch wobble. */
static void sensor_values(size_t key, double t, double *v) {
    double roll = 0.15 * msin(0.8 * t), pitch = 0.1 * msin(0.6 * t), yaw = 0.5 * t, deg = 180.0 / PI;
    double cr = mcos(roll / 2), sr = msin(roll / 2), cp = mcos(pitch / 2), sp = msin(pitch / 2);
    double cy = mcos(yaw / 2), sy = msin(yaw / 2);
    double g[3] = { -msin(pitch) + 0.02 * msin(3 * t), msin(roll) * mcos(pitch), mcos(roll) * mcos(pitch) };
    double w[3] = { 0.12 * mcos(0.8 * t), 0.06 * mcos(0.6 * t), 0.5 };
    int i;
    switch (key) {
    case 0: for (i = 0; i < 3; i++) v[i] = g[i]; break;                    /* gestAccel, g */
    case 1: for (i = 0; i < 3; i++) v[i] = w[i]; break;                    /* gestGyro, rad/s */
    case 2:                                                                /* orientQuat x,y,z,w */
        v[0] = sr * cp * cy - cr * sp * sy; v[1] = cr * sp * cy + sr * cp * sy;
        v[2] = cr * cp * sy - sr * sp * cy; v[3] = cr * cp * cy + sr * sp * sy; break;
    case 3: case 4: v[0] = roll * deg; v[1] = pitch * deg; v[2] = wrap_deg(yaw * deg, -180); break; /* degrees */
    case 5: for (i = 0; i < 3; i++) v[i] = g[i] * 9.80665; break;          /* accel, m/s^2 */
    case 6: for (i = 0; i < 3; i++) v[i] = w[i] * deg; break;              /* gyro, deg/s */
    case 7: v[0] = msqrt(g[0] * g[0] + g[1] * g[1] + g[2] * g[2]); break;  /* accelMag, g */
    case 8: v[0] = wrap_deg(yaw * deg, 0); break;                          /* rollYaw, heading */
    default: v[0] = 0.5 + 0.5 * msin(0.7 * t); break;                     /* rollSpeed, 0..1 */
    }
}

static char *sensor_msg(const struct handle *h) {
    char buf[MSG_LEN], num[32];
    double v[4], t = (double)(h->sent + 1) * h->interval / 1000.0;
    size_t len = 0, k;
    int i;
    len += (size_t)snprintf(buf, sizeof buf, "a:sensor(");
    for (k = 0; k < N(sensor_keys); k++) {
        if (!(h->smask & (1u << k))) continue;
        sensor_values(k, t, v);
        len += (size_t)snprintf(buf + len, sizeof buf - len, "%s=", sensor_keys[k].key);
        for (i = 0; i < sensor_keys[k].n; i++) {
            ffmt(num, sizeof num, v[i]);
            len += (size_t)snprintf(buf + len, sizeof buf - len, "%s%s", i ? "," : "", num);
        }
        len += (size_t)snprintf(buf + len, sizeof buf - len, ";");
    }
    snprintf(buf + len, sizeof buf - len, ")");
    return dupstr(buf);
}

/* ---------- worker ---------- */

struct out { int n, cap; struct { int obj; char *text; } *v; };

static void out_add(struct out *o, int obj, char *text) {
    if (!text) return;
    if (o->n == o->cap) {
        int cap = o->cap ? o->cap * 2 : 16;
        void *nv = realloc(o->v, (size_t)cap * sizeof *o->v);
        if (!nv) { free(text); return; }
        o->v = nv, o->cap = cap;
    }
    o->v[o->n].obj = obj, o->v[o->n++].text = text;
}

/* Run one due event under the lock; the messages to send go into `o`. */
static void process(struct ev *e, struct out *o, long long now) {
    struct handle *h = hget(e->obj);
    char buf[64];
    int i;
    switch (e->kind) {
    case EV_MSG:
        if (e->set) kv_apply(e->set);
        if (e->obj == 0 || h) { out_add(o, e->obj, e->text); e->text = NULL; }
        return;
    case EV_CONN:
    case EV_DISC:
        if (!h || (e->kind == EV_CONN && h->gen != e->gen)) return;
        if (e->a == 2) h->connected = 1;
        else if (e->a != 1 && e->a != 4) { h->connected = 0; h->token = 0; }   /* 0, 3, 5 free the toy */
        snprintf(buf, sizeof buf, "b:toychangedstate(state=%d;)", e->a);
        out_add(o, e->obj, dupstr(buf));
        return;
    case EV_SCAN:
        if (!scanning || e->gen != scan_gen) return;
        for (i = 0; bt_on && i < ntoys; i++)
            if (passes_filter(&toys[i]) && !toy_busy(toys[i].token, NULL)) {
                snprintf(buf, sizeof buf, "b:toyfound(ds=%d;)", toys[i].token);
                out_add(o, 0, dupstr(buf));
            }
        push(EV_SCAN, e->due + 100 > now ? e->due + 100 : now + 100, 0, e->gen, 0, NULL, NULL);
        return;
    case EV_SCANEND:
        if (!scanning || e->gen != scan_gen) return;
        scanning = 0, scan_gen++;
        out_add(o, 0, dupstr("b:lookfortoys(resinfo=timeout;)"));
        return;
    case EV_SENSOR:
        if (!h || !h->connected || h->sgen != e->gen || !h->smask) return;
        out_add(o, e->obj, sensor_msg(h));
        if (++h->sent >= h->count && h->count > 0) { h->smask = 0; h->sgen++; return; }
        push(EV_SENSOR, e->due + h->interval > now ? e->due + h->interval : now + h->interval,
             e->obj, e->gen, 0, NULL, NULL);
        return;
    }
}

static void *worker(void *arg) {
    unsigned me = (unsigned)(uintptr_t)arg;
    lock();
    while (worker_gen == me) {
        long long now = now_ms();
        if (evq && evq->due <= now) {
            struct out o = { 0, 0, NULL };
            unsigned ep = epoch;
            int i;
            while (evq && evq->due <= now) {
                struct ev *e = evq;
                evq = e->next;
                process(e, &o, now);
                free_ev(e);
            }
            unlock();
            for (i = 0; i < o.n; i++) {
                sistr_cb cb;
                lock();     /* read the callback under the lock, call it unlocked */
                cb = (epoch == ep && worker_gen == me) ? g_cb : NULL;
                in_cb += cb != NULL;
                unlock();
                if (cb) {
                    on_cb = 1, cb((void *)(intptr_t)o.v[i].obj, o.v[i].text), on_cb = 0;
                    lock();
                    if (--in_cb == 0) pthread_cond_broadcast(&cv);
                    unlock();
                }
                free(o.v[i].text);
            }
            free(o.v);
            lock();
        } else if (evq) {
            struct timespec ts;
            ts.tv_sec = (time_t)(evq->due / 1000);
            ts.tv_nsec = (long)(evq->due % 1000) * 1000000L;
            pthread_cond_timedwait(&cv, &mu, &ts);
        } else {
            pthread_cond_wait(&cv, &mu);
        }
    }
    unlock();
    return NULL;
}

/* ---------- incoming messages ---------- */

struct msg { char type; char *name, *buf; int n; char *k[MAX_ARGS], *v[MAX_ARGS]; };

/* Split "T:name(k=v;k=v;)" in a private copy; -1 if malformed. */
static int parse(const char *s, struct msg *m) {
    size_t len = strlen(s);
    char *p, *a, *e, *eq;
    memset(m, 0, sizeof *m);
    if (len < 4 || s[1] != ':' || s[len - 1] != ')' || !(m->buf = dupstr(s))) return -1;
    if (!(p = strchr(m->buf + 2, '('))) { free(m->buf); return -1; }
    *p = 0, m->buf[len - 1] = 0;
    m->type = m->buf[0], m->name = m->buf + 2;
    for (a = p + 1; a && *a && m->n < MAX_ARGS; a = e ? e + 1 : NULL) {
        if ((e = strchr(a, ';'))) *e = 0;
        if (!*a) continue;
        if ((eq = strchr(a, '='))) *eq = 0;
        m->k[m->n] = a, m->v[m->n++] = eq ? eq + 1 : a + strlen(a);
    }
    return 0;
}

/* Value of `key` (the last one wins, as in the C# parser), or NULL. */
static const char *arg(const struct msg *m, const char *key) {
    int i;
    for (i = m->n - 1; i >= 0; i--) if (!strcmp(m->k[i], key)) return m->v[i];
    return NULL;
}
static int arg_int(const struct msg *m, const char *key, int def) {
    const char *v = arg(m, key);
    return v && *v ? (int)parse_num(v) : def;
}
static int truthy(const char *v) { return v && (!strcmp(v, "1") || !strcmp(v, "True") || !strcmp(v, "true")); }

static struct rec *find_rec(const char *name) {
    struct rec *r;
    for (r = log_head; name && r; r = r->next) if (!strcmp(r->name, name)) return r;
    return NULL;
}

static void log_received(const char *name, const char *text) {
    struct rec *r = find_rec(name);
    if (!r) {
        if (!(r = calloc(1, sizeof *r)) || !(r->name = dupstr(name))) { free(r); return; }
        r->next = log_head, log_head = r;
    }
    free(r->last);
    r->last = dupstr(text), r->count++;
}

/* ---------- b: bridge ---------- */

static int do_bridge(struct handle *h, const struct msg *m, char **reply) {
    const char *n = m->name, *v = arg(m, "ds");
    struct toy *t = v && *v ? toy_find(atoi(v), NULL) : NULL;
    char buf[VAL_LEN];
    int result;

    if (!strcmp(n, "settoyfilter")) {
        v = arg(m, "name");
        if (v && !strcmp(v, "any")) filter_kind = 0;
        else if (v && !strcmp(v, "prefix")) {
            filter_kind = 1;
            snprintf(filter_prefixes, sizeof filter_prefixes, "%s", arg(m, "prefixes") ? arg(m, "prefixes") : "");
        } else if (v && !strcmp(v, "proximity")) {
            filter_kind = 2;
            filter_threshold = arg_int(m, "threshold", -127);
        } else return -1;
    } else if (!strcmp(n, "lookfortoys")) {
        double timeout = parse_num(arg(m, "timeout"));
        scanning = 1, scan_gen++;
        push(EV_SCAN, now_ms(), 0, scan_gen, 0, NULL, NULL);
        if (timeout > 0) push(EV_SCANEND, now_ms() + (long long)(timeout * 1000), 0, scan_gen, 0, NULL, NULL);
    } else if (!strcmp(n, "stoplookfortoys")) {
        scanning = 0, scan_gen++;
    } else if (!strcmp(n, "getnameds") || !strcmp(n, "getrssids") || !strcmp(n, "getidds") || !strcmp(n, "gettypeds")) {
        if (!t) return -1;
        if (n[3] == 'n') snprintf(buf, sizeof buf, "%s", t->name);
        else if (n[3] == 'r') snprintf(buf, sizeof buf, "%d", t->rssi);
        else if (n[3] == 'i') toy_id(buf, sizeof buf, t->token);
        else snprintf(buf, sizeof buf, "%d", t->type);
        *reply = dupstr(buf);
    } else if (!strcmp(n, "connecttoyds")) {
        if (!h || !t) return -1;
        result = t->next_result ? t->next_result : 2;
        t->next_result = 0;
        if (!bt_on || toy_busy(t->token, h)) result = 3;
        h->gen++;
        h->token = t->token, h->type = t->type, h->connected = 0, h->flags = 0;
        push(EV_CONN, now_ms() + 10, h->id, h->gen, 1, NULL, NULL);
        push(EV_CONN, now_ms() + 20, h->id, h->gen, result, NULL, NULL);
    } else if (!strcmp(n, "disconnecttoy")) {
        if (!h) return -1;
        h->connected = 0, h->smask = 0;
        h->gen++, h->sgen++;    /* cancels a connection in progress and the sensor stream */
        push(EV_DISC, now_ms() + 10, h->id, 0, 4, NULL, NULL);
        push(EV_DISC, now_ms() + 20, h->id, 0, 0, NULL, NULL);
    } else if (!strcmp(n, "getbthstate")) {
        q_msg(0, 0, NULL, "b:getbthstate(state=%s;)", bt_on ? "on" : "off");
    } else if (!strcmp(n, "getbuildid")) {
        q_msg(0, 0, NULL, "b:getbuildid(id=sim-core-1;)");
    } else if (!strcmp(n, "fwgetversmainapp")) {
        if (!h || !h->connected) return -1;
        q_msg(0, h->id, NULL, "r:fwgetversmainapp(vers=%s;)", kv("vers"));
    }
    return 0;   /* also setloglevs and unknown names */
}

/* ---------- c: commands ---------- */

static void set_sensor(struct handle *h, const struct msg *m) {
    const char *req = arg(m, "req");
    char buf[256], *p, *e;
    size_t k;
    h->smask = 0, h->sent = 0, h->sgen++;
    h->interval = arg_int(m, "interval", 250), h->count = arg_int(m, "count", 0);
    if (h->interval < 10) h->interval = 10;
    if (!req || !strcmp(req, "none")) return;
    snprintf(buf, sizeof buf, "%s", req);
    for (p = buf; p; p = e ? e + 1 : NULL) {
        if ((e = strchr(p, ','))) *e = 0;
        for (k = 0; k < N(sensor_keys); k++) if (!strcmp(p, sensor_keys[k].key)) h->smask |= 1u << k;
    }
    if (h->smask) push(EV_SENSOR, now_ms() + h->interval, h->id, h->sgen, 0, NULL, NULL);
}

static int do_command(struct handle *h, const struct msg *m) {
    const char *n = m->name, *v;
    char buf[MSG_LEN];
    size_t i;

    if (!h || !h->connected) return -1;
    for (i = 0; i < N(mapped_setters); i++)
        if (!strcmp(n, mapped_setters[i])) q_msg(0, h->id, NULL, "r:%s(res=ok;)", n);
    for (i = 0; i < N(enable_cmds); i++)
        if (!strcmp(n, enable_cmds[i].cmd)) {
            if (truthy(arg(m, "enable"))) h->flags |= enable_cmds[i].flag;
            else h->flags &= ~enable_cmds[i].flag;
        }
    for (i = 0; i < N(queries); i++)
        if (!strcmp(n, queries[i].cmd)) {
            expand(buf, sizeof buf, queries[i].reply, h->token);
            q_msg(0, h->id, NULL, "r:%s(%s)", n, buf);
        }
    for (i = 0; i < N(setters); i++)
        if (!strcmp(n, setters[i].cmd) && (v = arg(m, setters[i].arg))) kv_put(setters[i].key, v);

    if (!strcmp(n, "setplaymode")) set_with_event("mode", arg(m, "mode"));
    else if (!strcmp(n, "releaseled")) kv_put("rgb", "off");
    else if (!strcmp(n, "fwconfigwrite")) q_msg(0, h->id, NULL, "a:fwconfigwritecomplete()");
    else if (!strcmp(n, "sensor")) set_sensor(h, m);
    else if (!strcmp(n, "decholocount") || !strcmp(n, "clrholocount")) {
        static const char *cats[] = { "common", "uncommon", "rare", "epic", "legendary" };
        struct kv *k = NULL;
        for (i = 0; (v = arg(m, "cat")) && i < N(cats); i++) if (!strcmp(v, cats[i])) k = kv_find(v);
        if (k) {
            int c = n[0] == 'c' ? 0 : atoi(k->val) - 1;
            snprintf(k->val, VAL_LEN, "%d", c < 0 ? 0 : c);
        }
    } else if (!strcmp(n, "findholonow") && (v = arg(m, "xyz"))) {
        snprintf(buf, sizeof buf, "%s", v);   /* the azimuth x becomes the reported angle */
        buf[strcspn(buf, ",")] = 0;
        kv_put("dist", buf);
    }
    return 0;   /* raw, stgetall, rawmotor, animate*, ... are accepted and logged */
}

/* ---------- f: firmware, x: audio ---------- */

/* Find a version such as 1.2.3 in a file name. */
static int version_from_path(const char *p, char *out, size_t n) {
    const char *s, *q;
    int parts;
    for (s = p; *s; s++) {
        if (*s < '0' || *s > '9' || (s > p && s[-1] >= '0' && s[-1] <= '9')) continue;
        for (q = s, parts = 1; *q; q++) {
            if (*q == '.' && q[1] >= '0' && q[1] <= '9' && q[-1] >= '0' && q[-1] <= '9') parts++;
            else if (*q < '0' || *q > '9') break;
        }
        if (parts >= 3) { snprintf(out, n, "%.*s", (int)(q - s), s); return 1; }
    }
    return 0;
}

static int do_firmware(const struct msg *m) {
    char vers[64], set[96];
    const char *path = arg(m, "filepath");
    int fail = fw_fail || !bt_on, steps = fail ? 4 : 11, i;
    if (strcmp(m->name, "firmwareupdate")) return 0;
    fw_fail = 0;
    for (i = 0; i < steps; i++) q_msg(10 * (i + 1), 0, NULL, "f:firmwareprogress(progress=%d;)", i * 10);
    if (fail) {
        q_msg(10 * (steps + 1), 0, NULL, "f:firmwarestatus(status=fail;)");
    } else {
        int have = version_from_path(path ? path : "", vers, sizeof vers);
        if (have) snprintf(set, sizeof set, "vers=%s", vers);
        q_msg(10 * (steps + 1), 0, have ? set : NULL, "f:firmwarestatus(status=complete;)");
    }
    return 0;
}

static int do_audio(struct handle *h, const struct msg *m) {
    const char *n = m->name;
    static const char *langs[] = { "Unknown", "English", "French", "Italian", "German", "Spanish", "Japanese",
                                   "ChineseSimplified", "Korean" };   /* AudioLanguage's numbers */
    int auid = arg_int(m, "auid", 0), fail = au_fail, code = au_fail_code, k, lang = arg_int(m, "lang", 0);
    char p1[32], p2[32], buf[MSG_LEN];

    if (!strcmp(n, "destroyupman")) return 0;
    if (!h || !h->connected) return -1;
    if (!strcmp(n, "createupman")) return ++next_auid;
    if (!strcmp(n, "auinfo")) {
        expand(buf, sizeof buf, "locked={locked};lang={lang};rev={rev};complete={complete};", 0);
        q_msg(0, h->id, NULL, "x:auinfodone(auid=%d;%s)", auid, buf);
    } else if (!strcmp(n, "austartupload")) {      /* 3 files, 2 steps each */
        au_fail = 0;
        kv_put("locked", "1");                      /* an interrupted upload leaves the pack locked */
        for (k = 1; k <= 6 && !(fail && k > 2); k++) {
            ffmt(p1, sizeof p1, k / 6.0);
            ffmt(p2, sizeof p2, (k % 2) ? 0.5 : 1.0);
            q_msg(10 * k, h->id, NULL, "x:auprog(auid=%d;progress=%s;)", auid, p1);
            q_msg(10 * k, h->id, NULL, "x:auadvancedprog(auid=%d;progress=%s;files=3;currentfile=%d;"
                  "currentfileprogress=%s;)", auid, p1, (k + 1) / 2, p2);
        }
        if (fail) {
            q_msg(10 * k, h->id, NULL, "x:aufail(auid=%d;code=%d;)", auid, code);
        } else {
            snprintf(buf, sizeof buf, "locked=0;lang=%s;rev=%d;complete=%d", langs[lang > 0 && lang < (int)N(langs) ? lang : 0],
                     arg_int(m, "rev", 0), truthy(arg(m, "complete")));
            q_msg(10 * k, h->id, buf, "x:audone(auid=%d;)", auid);
        }
    } else if (!strcmp(n, "au")) {                 /* one file: half, full, done */
        au_fail = 0;
        q_msg(10, h->id, NULL, "x:auprog(auid=%d;progress=0.5000;)", auid);
        if (fail) {
            q_msg(20, h->id, NULL, "x:aufail(auid=%d;code=%d;)", auid, code);
        } else {
            q_msg(20, h->id, NULL, "x:auprog(auid=%d;progress=1.0000;)", auid);
            q_msg(30, h->id, NULL, "x:audone(auid=%d;)", auid);
        }
    }
    return 0;
}

/* ---------- SDK exports ---------- */

int SCB_SDKInit(void) { lock(); ensure_worker(); unlock(); return 0; }

/* Cancels streams and pending events and forgets handles; visible toys stay. The
 * detached worker sees the new generation and exits; Init (or new work) starts another. */
void SCB_SDKFinal(void) {
    int i;
    lock();
    clear_events();
    for (i = 0; i < MAX_HANDLES; i++) hs[i].used = 0;
    scanning = 0, scan_gen++;
    worker_running = 0, worker_gen++;
    pthread_cond_broadcast(&cv);
    unlock();
}

void SCB_registerReceivedSistrCallback(sistr_cb cb) { lock(); g_cb = cb; unlock(); }
/* Waits for a callback under way on another thread, so none runs after this returns. */
void SCB_unregisterReceivedSistrCallback(sistr_cb cb) {
    (void)cb;
    lock();
    g_cb = NULL;
    while (in_cb > on_cb) pthread_cond_wait(&cv, &mu);
    unlock();
}

int SCB_createToy(void **outToy) {
    int i, rc = -1;
    lock();
    for (i = 0; i < MAX_HANDLES && rc < 0; i++)
        if (!hs[i].used) {
            memset(&hs[i], 0, sizeof hs[i]);
            hs[i].used = 1, hs[i].id = ++next_handle;
            if (outToy) *outToy = (void *)(intptr_t)hs[i].id;
            rc = 0;
        }
    unlock();
    return rc;
}

void SCB_destroyToy(void *toy) {
    struct handle *h;
    lock();
    if ((h = hget((int)(intptr_t)toy))) h->used = 0;
    unlock();
}

int SCB_sendSistr(void *object, const char *sistr, char **outStr, int *outLen) {
    struct msg m;
    struct handle *h;
    char *reply = NULL;
    int rc = 0;
    if (outStr) *outStr = NULL;
    if (outLen) *outLen = 0;
    if (!sistr || parse(sistr, &m) < 0) return -1;
    lock();
    log_received(m.name, sistr);
    h = hget((int)(intptr_t)object);
    switch (m.type) {
    case 'b': rc = do_bridge(h, &m, &reply); break;
    case 'c': rc = do_command(h, &m); break;
    case 'f': rc = do_firmware(&m); break;
    case 'x': rc = do_audio(h, &m); break;
    default: break;     /* q: statistics and anything else: logged only */
    }
    unlock();
    free(m.buf);
    if (reply && outStr && outLen) { *outStr = reply; *outLen = (int)strlen(reply); }
    else free(reply);
    return rc;
}

int SCB_freeOutData(void *p) { free(p); return 0; }

/* ---------- SIM exports: the person holding the band ---------- */

void SIM_reset(void) {
    int i;
    lock();
    clear_events();
    for (i = 0; i < MAX_HANDLES; i++) hs[i].used = 0;
    ntoys = next_token = next_handle = next_auid = 0;
    scanning = fw_fail = au_fail = au_fail_code = filter_kind = 0;
    scan_gen++, bt_on = 1, filter_prefixes[0] = 0;
    while (log_head) {
        struct rec *r = log_head;
        log_head = r->next;
        free(r->name); free(r->last); free(r);
    }
    kv_defaults();
    unlock();
}

/* Adds a visible toy (or updates one with the same name); returns its ds token. */
int SIM_addToy(int type, const char *name, int rssi) {
    struct toy *t;
    int token = -1;
    if (!name) return -1;
    lock();
    if (!(t = toy_find(0, name)) && ntoys < MAX_TOYS) {
        t = &toys[ntoys++];
        memset(t, 0, sizeof *t);
        t->token = ++next_token;
        snprintf(t->name, sizeof t->name, "%s", name);   /* names only travel in outStr */
    }
    if (t) {
        t->type = type, t->rssi = rssi, token = t->token;
        if (scanning && bt_on && passes_filter(t) && !toy_busy(t->token, NULL))
            q_msg(0, 0, NULL, "b:toyfound(ds=%d;)", t->token);
    }
    unlock();
    return token;
}

static void set_toy(const char *name, int is_result, int value) {
    struct toy *t;
    lock();
    if (name && (t = toy_find(0, name))) *(is_result ? &t->next_result : &t->rssi) = value;
    unlock();
}
void SIM_setRssi(const char *name, int rssi) { set_toy(name, 0, rssi); }
void SIM_setConnectResult(const char *name, int state) { set_toy(name, 1, state); }

static void sim_event(int type, unsigned flag, const char *fmt, const char *val) {
    char v[VAL_LEN], buf[MSG_LEN];
    clean(v, sizeof v, val);
    snprintf(buf, sizeof buf, fmt, v);
    lock();
    emit(type, flag, buf);
    unlock();
}
void SIM_pressButton(const char *type) { sim_event(2, F_BUTTON, "a:buttonevent(type=%s;)", type); }
void SIM_gesture(const char *type) { sim_event(2, F_GESTURE, "a:userinputgestureevent(type=%s;)", type); }
void SIM_touch(const char *loc) { sim_event(3, 0, "a:captouch(loc=%s;)", loc); }   /* LMQToy has no enable */

/* Every connected toy drops at once: state 0 with no state 4 first. */
void SIM_dropConnection(void) {
    int i;
    lock();
    for (i = 0; i < MAX_HANDLES; i++) {
        struct handle *h = &hs[i];
        if (!h->used || !h->connected) continue;
        h->connected = h->token = h->smask = 0;
        h->gen++, h->sgen++;
        push(EV_DISC, now_ms(), h->id, 0, 0, NULL, NULL);
    }
    unlock();
}

void SIM_failNextFirmwareUpdate(void) { lock(); fw_fail = 1; unlock(); }
void SIM_failNextAudioUpload(int code) { lock(); au_fail = 1; au_fail_code = code; unlock(); }
void SIM_setBluetooth(int on) { lock(); bt_on = on != 0; unlock(); }

/* Returns -1 for an unknown key or a value containing ; = ( ). */
int SIM_set(const char *key, const char *value) {
    int rc = -1;
    if (!key || !value || value[strcspn(value, ";=()")]) return -1;
    lock();
    if (kv_find(key)) { set_with_event(key, value); rc = 0; }
    unlock();
    return rc;
}

int SIM_get(const char *key, char *buf, int len) {
    char tmp[VAL_LEN];
    struct kv *k;
    int n = -1;
    lock();
    if (key && !strcmp(key, "scanning")) n = snprintf(tmp, sizeof tmp, "%d", scanning);
    else if ((k = kv_find(key))) n = snprintf(tmp, sizeof tmp, "%s", k->val);
    unlock();
    if (n >= 0 && buf && len > 0) snprintf(buf, (size_t)len, "%s", tmp);
    return n;
}

int SIM_lastReceived(const char *name, char *buf, int len) {
    struct rec *r;
    int n = -1;
    lock();
    if ((r = find_rec(name)) && r->last) {
        n = (int)strlen(r->last);
        if (buf && len > 0) snprintf(buf, (size_t)len, "%s", r->last);
    }
    unlock();
    return n;
}

int SIM_receivedCount(const char *name) {
    struct rec *r;
    int n;
    lock();
    n = (r = find_rec(name)) ? r->count : 0;
    unlock();
    return n;
}
