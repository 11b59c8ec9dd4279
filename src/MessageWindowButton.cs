/*
 * Describes one MessageWindow button: its caption and returned callback value.
 */
namespace ZalmeLor
{
    public class MessageWindowButton
    {
        public string Caption { get; set; }

        public object Tag { get; set; }
    }
}
