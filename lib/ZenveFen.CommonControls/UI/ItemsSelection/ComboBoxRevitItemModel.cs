namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// One Revit type offered in a combo box: its unique id, its name and its family's name.
    /// </summary>
    public class ComboBoxRevitItemModel
    {
        public string TypeUID { get; set; }

        public string Name { get; set; }

        public string FamilyName { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(FamilyName) ? Name : FamilyName + " : " + Name;
        }
    }
}
