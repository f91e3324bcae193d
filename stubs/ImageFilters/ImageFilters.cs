// Stand-in for ImageFilters (an image-filter plug-in): the namespace is only used by `using`.
namespace ImageFilters
{
	internal static class ImageFiltersPlaceholder { }
}
