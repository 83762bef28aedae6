/// <summary>
/// Exposes the home base view as process-wide static state; it is null until assigned.
/// </summary>
public static class Globals
{
    public static HBUI.View.HomeBaseView m_homebaseview = null;


}; // Global Class
