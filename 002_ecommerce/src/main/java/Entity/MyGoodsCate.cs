namespace Entity {
	public class MyGoodsCate {
		public string Id { get; set; }
		public string Name { get; set; }
		public MyGoodsCate Parent { get; set; }
	}
}
