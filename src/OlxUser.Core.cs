/*
 * Wraps one OlxUserData payload in data, which stays null until set.
 */
namespace Obsalin;

public class OlxUser
{
    public OlxUserData data { get; set; }
}
