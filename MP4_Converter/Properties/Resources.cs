// ConvertDLL.cs imports MP4_Converter.Properties (the VS project's settings/resources namespace) and uses nothing from it.
namespace MP4_Converter.Properties
{
}
