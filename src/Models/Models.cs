/*
 * View models keyed by a string Id; MenuModel carries the Menus entity's name, controller and
 * action.
 */
namespace Web.Framework.Common.Models
{
    public class BaseModel
    {
        public string Id { get; set; }
    }

    public class MenuModel : BaseModel
    {
        public string Name { get; set; }
        public string Controller { get; set; }
        public string Action { get; set; }
    }
}
