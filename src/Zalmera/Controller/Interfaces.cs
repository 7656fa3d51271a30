/*
 * Input contracts: IClickable takes press and release callbacks, and IPickable adds a drag
 * callback.
 */
namespace Zalmera.Controller
{
    public interface IClickable
    {
        void MouseDown();
        void MouseUp();
    }

    public interface IPickable
    {
        void MouseDown();
        void MouseUp();
        void MouseDrag();
    }
}
