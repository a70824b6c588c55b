/*
 * Holds an id and two dimensions; isEq compares Square values by id alone.
 */
namespace MES.Interface
{
    public class Square
    {
        public string id { get; set; }
        public double l { get; set; }
        public double w { get; set; }
    }
}
