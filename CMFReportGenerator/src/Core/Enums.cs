using System;

namespace CMFReportGenerator.Core
{
    //BreakLocation.Start or BreakLocation.End - https://msdn.microsoft.com/en-gb/library/ms152941.aspx
    public enum BreakLocation { Start, End }

    //FontWeight - https://msdn.microsoft.com/en-us/library/ms160224.aspx
    public enum FontWeight { Default, Thin, ExtraLight, Light, Normal, Medium, SemiBold, Bold, ExtraBold, Heavy }

    //TextAlign
    public enum TextAlign { Default, General, Left, Center, Right }

    //VerticalAlign - https://msdn.microsoft.com/en-us/library/ms160888.aspx
    public enum VerticalAlign { Default, Top, Middle, Bottom }

    //Background-repeat  - https://msdn.microsoft.com/en-us/library/ms165338.aspx
    public enum BackgroundRepeat { Default, Repeat, RepeatX, RepeatY, Clip }

    //BorderStyle - https://msdn.microsoft.com/en-us/library/ms157227.aspx
    public enum BorderStyle { Default, None, Dotted, Dashed, Solid, Double, DashDot, DashDotDot }

    //RdlColor - a list of common HTML colors (limitation to only being able to print black text and borders) - https://www.w3.org/TR/css3-color/#svg-color
    public enum RdlColor { Black, White, Gray, DarkBlue, Aqua, Red, Maroon }

    //Source Enumerated Type - https://msdn.microsoft.com/en-us/library/dd208177.aspx
    public enum Source { External, Embedded, Database }

    //MarkupTypes - we will only use HTML for now - https://msdn.microsoft.com/en-us/library/ms155350.aspx
    public enum MarkupType { None, HTML }
}
