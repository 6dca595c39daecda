/*
 * A category node whose Parent links upward, so categories can nest.
 */
namespace Entity {
	public class MyGoodsCate {
		public string ID { get; set; }
		public string Name { get; set; }
		public MyGoodsCate Parent { get; set; }
	}
}
