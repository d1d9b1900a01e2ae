    /// <summary>
    /// Holds the text, DropdownType and icon id of one dropdown message, all set by the constructor
    /// and publicly writable.
    /// </summary>
    public class Dropdown {
       public string message;
       public DropdownMessageBox.DropdownType typeOfDropdown;
       public string iconID;
       
       public Dropdown(string msg, DropdownMessageBox.DropdownType typeOfDrop, string id) {
            this.message = msg;
            this.typeOfDropdown = typeOfDrop;
            this.iconID = id;
        }
    }
