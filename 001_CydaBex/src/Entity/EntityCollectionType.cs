/*
 * Plain record of an int ID, a name and a description, listed in EntityColAll.ListCollectionType.
 * The setters store values unchecked.
 */
namespace CydaBex.Entity
{
    public class EntityCollectionType
    {

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _description;
        private string _name;
        private int _id;
    }
}
