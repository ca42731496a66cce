/*
 * Pairs a numeric region id with its name.
 */
namespace Scanner.Engine.Dto
{
    public class Region
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
