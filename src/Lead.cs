/*
 * One collected lead: the seller's id, name and phone, and the title of the listing it came from.
 */
namespace Obsalin;

public class Lead
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
    public string Title { get; set; }
}
