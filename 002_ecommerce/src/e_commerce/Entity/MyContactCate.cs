namespace Entity
{
    public class MyContactCate
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public MyContactCate Parent { get; set; }
    }
}
