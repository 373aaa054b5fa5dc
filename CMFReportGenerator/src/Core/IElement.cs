using System.Xml.Linq;

namespace CMFReportGenerator.Core
{
    /// <summary>
    /// Interface which all the classes in the core element structure implement
    /// </summary>
    /// <remarks>
    /// This interface shouldn't really be here... 
    /// The xml structure (elements nested within elements) is confusing and the Element property is useless (because classes are able to return their own elements through their interfaces anyway so there's no point in defining the object as being of type IElement because you can access elements through the properties)
    /// </remarks>
    public interface IElement
    {
        /// <summary>
        /// The XML element that this object contributes to the report definition.
        /// </summary>
        XElement Element { get; }
    }
}
