/*
 * Stand-in for the helper that hides the settings' default strings. It decodes nothing: it returns
 * the text it is given unchanged.
 */
namespace Obsalin;

public static class Module1
{
    public static string SERT(string text, int key)
    {
        return text;
    }
}
