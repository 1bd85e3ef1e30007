/*
 * What holds a token in place: nothing, or a spider's web.
 */
public enum TabObstacle
{
    Nothing, Web
}
