using System;
using System.Reflection;
using System.Globalization;

namespace MyChurchManager.Tools
{
    /// <summary>
    /// Singleton base class
    /// </summary>
    public abstract class SingletonBase<T> where T : class
    {
        /// <summary>
        /// Inner class where the instance is hold. The CLR guaranties that the 
        /// static constructor will be called only when the class is accessed.
        /// </summary>
        private class SingletonFactory
        {
            /// <summary>
            /// Provides a readonly instance of the Singleton class.
            /// </summary>
            internal static readonly T Instance;

            /// <summary>
            /// Static constructor.
            /// The .NET Framework guarantos the thread safety of static initialization.
            /// </summary>
            static SingletonFactory()
            {
                Instance = GetInstance();
            }

            private SingletonFactory() 
            { 
            }

            /// <summary>
            /// Returns an instance of an object of type T.
            /// </summary>
            /// <exception cref="TypeLoadException">If the type of object 
            /// cannot be accessed or instantiated.</exception>
            private static T GetInstance()
            {
                // Return an instance of type T
                Type type = typeof(T);

                // InvokeMember with CreateInstance and NonPublic reaches the private constructor
                // that normal code cannot call.
                try
                {
                    // The type name is the member name for a constructor call; args are null so T
                    // needs a parameterless non-public constructor.
                    return (T)type.InvokeMember(type.Name,
                        BindingFlags.CreateInstance | BindingFlags.Instance |
                        BindingFlags.NonPublic, null, null, null, CultureInfo.InvariantCulture);
                }
                catch (MissingMethodException ex)
                {
                    // Wrapped so the error names the pattern rule broken; the original exception
                    // is kept as inner.
                    throw new TypeLoadException(string.Format(
                        CultureInfo.CurrentCulture,
                        "The type '{0}' must have a private constructor to be " +
                        "used in the Singleton pattern.", type.FullName), ex);
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected SingletonBase()
        {
        }

        /// <summary>
        /// Provides access to the instance of the Singleton class.
        /// </summary>
        public static T Instance
        {
            // First access runs SingletonFactory's static constructor, so T is built lazily and
            // once; if that constructor throws, every later access fails with
            // TypeInitializationException.
            get { return SingletonFactory.Instance; }
        }
    }
}
