/*
 * Plain key and value string pair holding one configuration setting.
 */
namespace Entity
{
    public class MyConfig
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
