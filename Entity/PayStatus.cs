namespace Entity
{
    /// <summary>
    /// 结算状态
    /// </summary>
    public enum PayStatus
    {
        /// <summary>
        /// Unpaid is the zero value, so a default PayStatus reads as unpaid.
        /// </summary>
        Unpaid,
        Paid
    }
}
