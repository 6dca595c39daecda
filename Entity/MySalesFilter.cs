/*
 * Sales query object that adds date, count, price and total range bounds to every MySales field.
 */
using System;

namespace Entity
{
    public class MySalesFilter : MySales
    {
        public DateTime DateMin { get; set; }
        public DateTime DateMax { get; set; }
        public int CountMin { get; set; }
        public int CountMax { get; set; }
        /// <summary>
        /// These bounds are ints, while the MySales Price and Total they sit beside are doubles.
        /// </summary>
        public int PriceMin { get; set; }
        public int PriceMax { get; set; }
        /// <summary>
        /// Unset int bounds default to zero.
        /// </summary>
        public int TotalMin { get; set; }
        public int TotalMax { get; set; }
    }
}
