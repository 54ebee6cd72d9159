/* Stand-in for user32.dll's SetParent and ClientToScreen. The windows are Mono's, which C can't
 * reach, so each call goes to a function that the stand-in host registers at start through
 * RegisterUser32Host; with none registered SetParent returns 0 and the point is left as it is. */
typedef struct { int x, y; } point;
typedef int (*set_parent_fn)(int child, int parent);
typedef int (*client_to_screen_fn)(void *hwnd, point *pt);

static set_parent_fn set_parent;
static client_to_screen_fn client_to_screen;

void RegisterUser32Host(set_parent_fn sp, client_to_screen_fn cs)
{
    set_parent = sp;
    client_to_screen = cs;
}

int SetParent(int child, int parent)
{
    return set_parent ? set_parent(child, parent) : 0;
}

int ClientToScreen(void *hwnd, point *pt)
{
    return client_to_screen ? client_to_screen(hwnd, pt) : 0;
}
