// Part of the stand-in of the host's API: the classification of a control definition's command.
namespace Inventor
{
    public enum CommandTypesEnum
    {
        kShapeEditCmdType = 1,
        kNonShapeEditCmdType = 2
    }
}
