/*
 * Plain wave record holding only an id and a name.
 */
namespace Scanner.Engine.Dto
{
    public class Wave
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
