namespace Entity
{
    public class MyContact
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public MyContactCate Cate { get; set; }
        public string Sex { get; set; }
        public string Unit { get; set; }
        public string Phone { get; set; }
        public string Tel { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Remark { get; set; }
    }
}
