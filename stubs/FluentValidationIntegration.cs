// Stand-in for FluentValidation.Mvc and FluentValidation.WebApi (not served for FluentValidation 9):
// model validator providers that validate a model with the validator its factory returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace FluentValidation.Mvc
{
    using System.Web.Mvc;

    public class FluentValidationModelValidatorProvider : ModelValidatorProvider
    {
        public IValidatorFactory ValidatorFactory { get; set; }
        /// <summary>
        /// This is never read here; FluentValidation.Mvc sets it true by default and then adds a
        /// required rule for non-nullable value types.
        /// </summary>
        public bool AddImplicitRequiredValidator { get; set; }

        public static void Configure(Action<FluentValidationModelValidatorProvider> configurationExpression = null)
        {
            var provider = new FluentValidationModelValidatorProvider();
            configurationExpression?.Invoke(provider);
            ModelValidatorProviders.Providers.Add(provider);
        }

        public override IEnumerable<ModelValidator> GetValidators(ModelMetadata metadata, ControllerContext context)
        {
            // Only a model with no container type is validated. The real provider also serves
            // property metadata, and with no factory set it falls back to attribute lookup, where
            // this stub yields nothing.
            var validator = metadata.ContainerType == null ? ValidatorFactory?.GetValidator(metadata.ModelType) : null;
            if (validator != null) yield return new FluentValidationModelValidator(metadata, context, validator);
        }

        private class FluentValidationModelValidator : ModelValidator
        {
            private readonly IValidator _validator;
            public FluentValidationModelValidator(ModelMetadata metadata, ControllerContext context, IValidator validator) : base(metadata, context)
            {
                _validator = validator;
            }

            public override IEnumerable<ModelValidationResult> Validate(object container) =>
                _validator.Validate(new ValidationContext<object>(Metadata.Model)).Errors
                    .Select(e => new ModelValidationResult { MemberName = e.PropertyName, Message = e.ErrorMessage });
        }
    }
}

namespace FluentValidation.WebApi
{
    using System.Web.Http.Metadata;
    using System.Web.Http.Validation;

    public class FluentValidationModelValidatorProvider : ModelValidatorProvider
    {
        public IValidatorFactory ValidatorFactory { get; set; }

        public static void Configure(HttpConfiguration configuration, Action<FluentValidationModelValidatorProvider> configurationExpression = null)
        {
            var provider = new FluentValidationModelValidatorProvider();
            configurationExpression?.Invoke(provider);
            configuration.Services.Add(typeof(ModelValidatorProvider), provider);
        }

        public override IEnumerable<ModelValidator> GetValidators(ModelMetadata metadata, IEnumerable<ModelValidatorProvider> validatorProviders)
        {
            var validator = metadata.ContainerType == null ? ValidatorFactory?.GetValidator(metadata.ModelType) : null;
            if (validator != null) yield return new FluentValidationModelValidator(validatorProviders, validator);
        }

        private class FluentValidationModelValidator : ModelValidator
        {
            private readonly IValidator _validator;
            public FluentValidationModelValidator(IEnumerable<ModelValidatorProvider> validatorProviders, IValidator validator) : base(validatorProviders)
            {
                _validator = validator;
            }

            public override IEnumerable<ModelValidationResult> Validate(ModelMetadata metadata, object container) =>
                _validator.Validate(new ValidationContext<object>(metadata.Model)).Errors
                    .Select(e => new ModelValidationResult { MemberName = e.PropertyName, Message = e.ErrorMessage });
        }
    }
}
