namespace PrideRia.Core.Helpers
{
    public enum FieldType
    {
        /// <summary>
        /// Textbox
        /// </summary>
        TextBox,
        /// <summary>
        /// Picklist
        /// </summary>
        PickList
    }
}
