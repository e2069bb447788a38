/* Stand-in for the movie-texture plugin's native iOS side, which Unity links into the player as
 * __Internal; the build makes it lib__Internal.so. Nothing is decoded: a file's size in bytes is
 * its length in milliseconds, and each render update moves a playing movie on by 1/30 s. */
#include <stdio.h>
#include <sys/stat.h>

typedef void (*LoadCompleted)(int id, int result, const char *description);
typedef void (*PlayCompleted)(int id, int completedType);

enum { SUCCESS, FAILED_FILE_NOT_EXIST }; /* IOSDefine.ResultType */
enum { COMPLETED };                      /* CompletedType */
#define MOVIES 64

typedef struct {
	int used, id, duration, playing, paused, looping, sound3D;
	float position, volume, volumeMag, pan;
} Movie;

static Movie movies[MOVIES];
static LoadCompleted onLoad;
static PlayCompleted onPlay;
static int logEnabled;

/* The movie of a texture ID, made on first use. */
static Movie *movie(int id)
{
	Movie *unused = 0;
	for (int i = 0; i < MOVIES; i++) {
		if (movies[i].used && movies[i].id == id) return &movies[i];
		if (!movies[i].used && !unused) unused = &movies[i];
	}
	*unused = (Movie){ .used = 1, .id = id, .volume = 1, .volumeMag = 1 };
	return unused;
}

void _MovieTexture_Initialize(LoadCompleted load, PlayCompleted play) { onLoad = load; onPlay = play; }
void _MovieTexture_Terminate(void) { for (int i = 0; i < MOVIES; i++) movies[i].used = 0; }
void _MovieTexture_BindTexture(int id) { movie(id); }

void _MovieTexture_LoadAsync(int id, const char *path)
{
	struct stat file;
	Movie *m = movie(id);
	if (logEnabled) printf("native LoadAsync %d %s\n", id, path);
	if (stat(path, &file) != 0) { onLoad(id, FAILED_FILE_NOT_EXIST, path); return; }
	m->duration = (int)file.st_size;
	m->position = 0;
	onLoad(id, SUCCESS, "");
}

void _MovieTexture_Play(int id) { Movie *m = movie(id); m->playing = 1; m->paused = 0; }
void _MovieTexture_Stop(int id) { Movie *m = movie(id); m->playing = m->paused = 0; m->position = 0; }
void _MovieTexture_Pause(int id) { movie(id)->paused = 1; }
void _MovieTexture_Resume(int id) { movie(id)->paused = 0; }
void _MovieTexture_SeekTo(int id, int ms) { movie(id)->position = ms; }
void _MovieTexture_SetVolume(int id, float volume) { movie(id)->volume = volume; }
void _MovieTexture_Set3DSoundVolumeMag(int id, float mag, float pan) { movie(id)->volumeMag = mag; movie(id)->pan = pan; }
void _MovieTexture_SetEnable3DSound(int id, int enable) { movie(id)->sound3D = enable; }
void _MovieTexture_SetLooping(int id, int loop) { movie(id)->looping = loop; }

void _MovieTexture_UpdateRenderObject(int id)
{
	Movie *m = movie(id);
	if (!m->playing || m->paused) return;
	m->position += 1000.0f / 30;
	if (m->position < m->duration) return;
	if (m->looping) { m->position -= m->duration; return; }
	m->playing = 0;
	m->position = m->duration;
	onPlay(id, COMPLETED);
}

int _MovieTexture_IsPlaying(int id) { return movie(id)->playing; }
int _MovieTexture_IsPaused(int id) { return movie(id)->paused; }
int _MovieTexture_IsLooping(int id) { return movie(id)->looping; }
int _MovieTexture_GetDuration(int id) { return movie(id)->duration; }
int _MovieTexture_GetCurrentPosition(int id) { return (int)movie(id)->position; }
void _MovieTexture_EnableLog(int enable) { logEnabled = enable; }
