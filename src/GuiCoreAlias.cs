// Callers name the interface core namespace App2.GuiCore, or plainly GuiCore: one alias serves the plain spelling.
global using GuiCore = App2.GuiCore;
