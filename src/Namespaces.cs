namespace OurClasses { }
namespace _ADEAZGA_ { }
