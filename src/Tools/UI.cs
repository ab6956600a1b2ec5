using System.Windows;
using System.Windows.Media;

namespace Tools
{
    public static class UI
    {
        /// <summary>
        /// Returns the element's top-left corner in the coordinates of
        /// Application.Current.RootVisual. The element must share a visual tree with it, or
        /// TransformToVisual throws.
        /// </summary>
        public static Point GetPosition(UIElement uiElement)
        {


            // Get the data describing the position of the element's origin 
            //  relative to the RootVisual.  
            GeneralTransform elementTransform = uiElement.TransformToVisual(Application.Current.RootVisual as UIElement);

            // GeneralTransforms actually operate on coordinates, so define a point to represent 
            //  the element' origin.  
            var originPoint = new Point(0, 0);

            // Transform the origin of the element relative to the root visual  
            //  element to obtain the coordinates relative to the root visual element. 
            return elementTransform.Transform(originPoint);
        }

        /// <summary>
        /// Same as above, but relative to relativeToUIElement, which must share a visual tree with
        /// uiElement.
        /// </summary>
        public static Point GetPosition(UIElement uiElement, UIElement relativeToUIElement)
        {


            // Get the data describing the position of the element's origin 
            //  relative to the given element.  
            GeneralTransform elementTransform = uiElement.TransformToVisual(relativeToUIElement);

            // GeneralTransforms actually operate on coordinates, so define a point to represent 
            //  the element' origin.  
            var originPoint = new Point(0, 0);

            // Transform the origin of the element relative to the given  
            //  element to obtain the coordinates relative to that element. 
            return elementTransform.Transform(originPoint);
        }
    }

}
