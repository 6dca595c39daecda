/*
 * Contact category that can nest under another category of this type.
 */
namespace Entity
{
    public class MyContactCate
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public MyContactCate Parent { get; set; }
    }
}
