using System;
using System.Web.Mvc;
using FluentValidation;

namespace Web.Framework.Common.Factories
{
    /// <summary>
    /// Finds a model's validator among the IValidator&lt;T&gt; registrations of the container.
    /// </summary>
    public class AutofacValidatorFactory : ValidatorFactoryBase
    {
        public override IValidator CreateInstance(Type validatorType)
        {
            return DependencyResolver.Current.GetService(validatorType) as IValidator;
        }
    }
}
