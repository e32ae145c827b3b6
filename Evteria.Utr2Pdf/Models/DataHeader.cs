/*
 * Declares an internal class with no fields, properties or methods.
 */
namespace Evteria.Utr2Pdf.Models
{
	internal class DataHeader
	{
	}
}
