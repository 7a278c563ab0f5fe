using Autodesk.ETO.AssemblyConnectors.Connectors;
using Inventor;

namespace Autodesk.ETO.AssemblyConnectors.Geometry
{
    /// <summary>
    /// Helper function for working with geometry proxies.
    /// </summary>
    public static class ProxyUtils
    {
        /// <summary>
        /// Creates a proxy object where type is inferred from param.
        /// If componentOccurrence is null, returns the original object.
        /// </summary>
        /// <param name="componentOccurrence">Occurrence that will contain the proxy.</param>
        /// <param name="entity">Entity to proxy.</param>
        /// <returns>Proxy object.</returns>
        public static object CreateGeometryProxy(ComponentOccurrence componentOccurrence, object entity)
        {
            if (componentOccurrence == null)
            {
                // With no occurrence, the object is returned as it is, still in its own document's
                // context.
                return entity;
            }

            object result;
            // The proxy places the object in the occurrence's context, so that geometry and
            // identity are read relative to the assembly.
            componentOccurrence.CreateGeometryProxy(entity, out result);
            return result;
        }

        /// <summary>
        /// Creates an explicitly typed proxy object.
        /// If componentOccurrence is null, returns the original object.
        /// </summary>
        /// <typeparam name="T">The return type</typeparam>
        /// <param name="componentOccurrence">Occurrence that will contain the proxy.</param>
        /// <param name="entity">Entity to proxy.</param>
        /// <returns>ProxiedEntity.</returns>
        public static T CreateGeometryProxy<T>(ComponentOccurrence componentOccurrence, object entity) where T : class
        {
            if (componentOccurrence == null)
            {
                // The as cast returns null for a wrong type instead of throwing, both here and
                // after creating the proxy.
                return entity as T;
            }

            object result;
            componentOccurrence.CreateGeometryProxy(entity, out result);
            return result as T;
        }

        /// <summary>
        /// Creates proxy object where type is inferred from param.
        /// </summary>
        /// <param name="entityInComponent">EntityInComponentOccurrence reference.</param>
        /// <returns>ProxiedEntity.</returns>
        public static object CreateGeometryProxy(this EntityInComponentOccurrence entityInComponent)
        {
            return CreateGeometryProxy(entityInComponent.ComponentOccurrence, entityInComponent.Entity);
        }

        /// <summary>
        /// Gets proxy object where type is specified by user.
        /// </summary>
        /// <typeparam name="T">The return type</typeparam>
        /// <param name="entityInComponent">EntityInComponentOccurrence reference.</param>
        /// <returns>ProxiedEntity.</returns>
        public static T CreateGeometryProxy<T>(this EntityInComponentOccurrence entityInComponent) where T : class
        {
            return CreateGeometryProxy<T>(entityInComponent.ComponentOccurrence, entityInComponent.Entity);
        }
    }
}
