/*
 * The outcome of a web service call: a success flag and a message.
 */
namespace ERP.BO
{
    public class Result_BO
    {
        public bool _Result { get; set; }
        public string _Message { get; set; }
    }
}
