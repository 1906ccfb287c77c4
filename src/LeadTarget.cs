/*
 * One listing found on a search page: its id, its title and the id of the seller who posted it.
 */
namespace Obsalin;

public class LeadTarget
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string UserId { get; set; }
}
