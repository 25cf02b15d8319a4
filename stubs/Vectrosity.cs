// Empty stand-in for Vectrosity: SpaceshipController imports it and calls nothing from it.
namespace Vectrosity { }
