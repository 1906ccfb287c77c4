/*
 * The seller payload that OlxUser.data wraps: the seller's id, name and phone.
 */
namespace Obsalin;

public class OlxUserData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
}
