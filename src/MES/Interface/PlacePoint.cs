/*
 * Candidate corner for placing an item; the constructor sets only x and y, so len stays 0.
 */
namespace MES.Interface
{
    public class PlacePoint
    {
        public double x { get; set; }
        public double y { get; set; }
        public double len { get; set; }
        public PlacePoint(double x, double y)
        {
            this.x = x;
            this.y = y;

        }
    }
}
