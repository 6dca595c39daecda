/*
 * Contact record with personal details, a category and creation and modification times. Only
 * properties are declared here, with no logic tying them together.
 */
using System;

namespace Entity
{
    public class MyContact
    {
        public string ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The category is held twice, as this object and as the CateID string, and nothing here
        /// keeps the two in step.
        /// </summary>
        public MyContactCate Cate { get; set; }
        public string Sex { get; set; }
        public string Unit { get; set; }
        public string Phone { get; set; }
        public string Tel { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Remark { get; set; }
        public string CateID { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Both times are non-nullable, so they stay DateTime.MinValue until assigned.
        /// </summary>
        public DateTime TimeModi { get; set; }
        public DateTime TimeCrea { get; set; }
    }
}
