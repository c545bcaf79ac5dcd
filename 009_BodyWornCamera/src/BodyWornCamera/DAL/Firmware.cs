/*
 * Holds one firmware entry as an integer key, a name and a file path.
 */
namespace BodyWornCamera.DAL
{
    public class Firmware
    {
        public int Id { get; set; }
        public string Name { get; set; }        
        public string Path { get; set; }
    }
}
